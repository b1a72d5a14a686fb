using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

public class ToggleVR : MonoBehaviour
{
    /// <summary>
    /// Daydream launches use scene 0 and the Daydream device; other launches use scene 1.
    /// </summary>
    void Start()
    {
        if (GvrIntent.IsLaunchedFromVr())
        {
            // LoadScene replaces this scene, so this object can be unloaded before the coroutine
            // runs.
            if(SceneManager.GetActiveScene().buildIndex != 0)
                SceneManager.LoadScene(0);

            StartCoroutine(LoadDevice("Daydream"));
        }
        else
        {
            if(SceneManager.GetActiveScene().buildIndex != 1)
                SceneManager.LoadScene(1);
        }
    }
    void Toggle()
    {
        if (XRSettings.loadedDeviceName == "cardboard")
        {
            StartCoroutine(LoadDevice("None"));
        }
        else
        {
            StartCoroutine(LoadDevice("cardboard"));
        }
    }
    /// <summary>
    /// Enabling XR waits one frame because the device loads at the end of the current frame.
    /// </summary>
    IEnumerator LoadDevice(string kNewDevice)
    {
        XRSettings.LoadDeviceByName(kNewDevice);

        // Hint: Waits one frame, lets the SDK initalize.
        yield return null;

        XRSettings.enabled = true;
    }

    // Immediately switch to VR Mode
    IEnumerator SwitchToVR()
    {
        // Device names are lowercase, as returned by `XRSettings.supportedDevices`.
        string desiredDevice = "daydream";

        // Some VR Devices do not support reloading when already active, see
        // https://docs.unity3d.com/ScriptReference/XR.XRSettings.LoadDeviceByName.html
        // Ensure device is different before Reloading
        if (string.Compare(XRSettings.loadedDeviceName, desiredDevice, true) != 0)
        {
            XRSettings.LoadDeviceByName(desiredDevice);
            yield return null;
        }

        XRSettings.enabled = true;
    }

    // Immediately switch to 2D Mode
    IEnumerator SwitchTo2D()
    {
        // An empty name unloads the device and returns to 2D rendering.
        XRSettings.LoadDeviceByName("");
        yield return null;
        ResetCameras();
    }

    // Any custom camera devices might not know that the HMD tracking data
    // has been reset.
    void ResetCameras()
    {
        Camera[] cameras = Camera.allCameras;
        foreach (Camera cam in cameras)
        {
            // Only enabled stereo cameras are reset, to the parent's origin with no rotation.
            if (cam.enabled && cam.stereoTargetEye != StereoTargetEyeMask.None)
            {
                cam.transform.localPosition = Vector3.zero;
                cam.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
