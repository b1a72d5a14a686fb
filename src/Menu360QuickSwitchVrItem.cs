/*
 * Gaze item that switches the XR device between "cardboard" and "None" and then hides itself; any
 * other loaded device leads to "cardboard" being loaded. The load runs as a coroutine that waits
 * one frame before turning XR on.
 */
using UnityEngine;
using System.Collections;

public class Menu360QuickSwitchVrItem : Menu360Item
{

    public override void Activate(Menu360 p_kMenuClass)
    {
        this.Toggle(p_kMenuClass);
        this.gameObject.SetActive(false);
    }

    // The coroutine runs on the menu, since hiding this object would stop it.
    private void Toggle(Menu360 p_kMenuClass)
    {
        if (UnityEngine.XR.XRSettings.loadedDeviceName == "cardboard")
        {
            p_kMenuClass.StartCoroutine(LoadDevice("None"));
        }
        else
        {
            p_kMenuClass.StartCoroutine(LoadDevice("cardboard"));
        }
    }

    private IEnumerator LoadDevice(string kNewDevice)
    {
        UnityEngine.XR.XRSettings.LoadDeviceByName(kNewDevice);
        yield return null;

        UnityEngine.XR.XRSettings.enabled = true;
    }

}
