/*
 * Each frame copies the main camera's pitch and roll onto this object while keeping its own yaw.
 */
using UnityEngine;

public class LockY2Camera : MonoBehaviour {

    public void Update()
    {
        Vector3 kRot = transform.rotation.eulerAngles;
        kRot.x = Quaternion.LookRotation(Camera.main.transform.forward).eulerAngles.x;
        kRot.z = Quaternion.LookRotation(Camera.main.transform.forward).eulerAngles.z;
        transform.rotation = Quaternion.Euler(kRot);
    }
}
