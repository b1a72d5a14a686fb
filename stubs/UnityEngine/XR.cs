// Stand-in for the engine's XR settings and scene manager: they record what the scripts ask for.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        private static string s_kPendingDevice;

        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; private set; } = "";
        public static int eyeTextureWidth { get { return Screen.width; } }
        public static int eyeTextureHeight { get { return Screen.height; } }

        public static void LoadDeviceByName(string p_kDevice)
        {
            s_kPendingDevice = p_kDevice;
        }

        // A device load takes effect from the next frame.
        internal static void ApplyPendingDevice()
        {
            if (s_kPendingDevice != null)
            {
                loadedDeviceName = s_kPendingDevice;
                s_kPendingDevice = null;
            }
        }

        internal static void Reset()
        {
            enabled = false;
            loadedDeviceName = "";
            s_kPendingDevice = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int s_iActive;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = s_iActive };
        }

        // Records the index; loading the scene's objects is the host's part.
        public static void LoadScene(int p_iBuildIndex)
        {
            s_iActive = p_iBuildIndex;
        }
    }
}
