using UnityEngine;
using UnityEngine.XR;

public class XRMobileGyroscope : MonoBehaviour
{
    /// <summary>
    /// Starting at "daydream" makes the first Update treat any other loaded device as a change,
    /// which sets the rotation fix.
    /// </summary>
    string m_kLoadedDevice = "daydream";

    Quaternion initialQuat = Quaternion.identity;

    readonly Quaternion landscapeRight = Quaternion.Euler(0, 0, 90);
    readonly Quaternion landscapeLeft = Quaternion.Euler(0, 0, -90);

    Quaternion m_kRotationFix = Quaternion.identity;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Gyroscope: " + SystemInfo.supportsGyroscope.ToString());

        // Turning it off then on restarts the gyroscope whatever its earlier state.
        Input.gyro.enabled = false;
        Input.gyro.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        //Detect if VR device has changed (i.e. device puts into box to be in VR mode or takes out of box to be in 2D).
        if (XRSettings.loadedDeviceName != m_kLoadedDevice)
        {
            Debug.Log("New XR device: " + XRSettings.loadedDeviceName);
            m_kLoadedDevice = XRSettings.loadedDeviceName;

            Input.gyro.enabled = XRSettings.loadedDeviceName != "daydream"; //only enable gyroscope when not in VR mode.

            // The same -90° X turn applies after every change.
            m_kRotationFix = Quaternion.Euler(-90, 0, 0);
        }

        if (XRSettings.loadedDeviceName != "daydream")
        {
            GyroModifyCamera(); 
        }
    }

    private void GyroModifyCamera()
    {
        transform.rotation = GyroToUnity(m_kRotationFix *  Input.gyro.attitude);
    }

    /// <summary>
    /// Negating z and w maps the gyro's right-handed attitude into Unity's left-handed frame.
    /// </summary>
    private static Quaternion GyroToUnity(Quaternion q)
    {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}
