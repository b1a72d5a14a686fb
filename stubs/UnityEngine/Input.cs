// Stand-in for the engine's input, time, screen, device and log services, fed by the host.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }

        /// <summary>
        /// Only button 0 ever reports a release here, unlike Unity, which also tracks buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonUp(int p_iButton)
        {
            return p_iButton == 0 && Engine.s_bMouseReleased;
        }

        public static bool GetButtonUp(string p_kName)
        {
            return Engine.s_kButtonsReleased.Contains(p_kName);
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Engine.GyroAttitude; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always true in this stub, whereas Unity reports whether the device has one.
        /// </summary>
        public static bool supportsGyroscope { get { return true; } }
    }

    public static class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }

    public static class Debug
    {
        public static void Log(object p_kMessage)
        {
            Console.WriteLine(p_kMessage);
        }

        public static void LogWarning(object p_kMessage)
        {
            Console.WriteLine("Warning: " + p_kMessage);
        }

        public static void LogErrorFormat(string p_kFormat, params object[] p_akArgs)
        {
            Console.WriteLine("Error: " + string.Format(p_kFormat, p_akArgs));
        }
    }
}
