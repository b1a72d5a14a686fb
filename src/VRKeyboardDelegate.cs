using UnityEngine;
using TMPro;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class VRKeyboardDelegate : GvrKeyboardDelegateBase
{
    public TextMeshProUGUI keyboardText;
    #region implemented abstract members of GvrKeyboardDelegateBase
    public override event System.EventHandler KeyboardHidden;
    public override event System.EventHandler KeyboardShown;

    public override void OnKeyboardShow()
    {
        Debug.Log("Calling Keyboard Show Delegate!");
        if (KeyboardShown != null)
        {
            KeyboardShown(this, null);
        }
    }

    public override void OnKeyboardHide()
    {
        Debug.Log("Calling Keyboard Hide Delegate!");
        if (KeyboardHidden != null)
        {
            KeyboardHidden(this, null);
        }
    }

    public override void OnKeyboardUpdate(string text)
    {
        // Null check is necessary as delegate OnKeyboardUpdate is lazy-evaluated
        // by the GVR code, not based on the existence of User Interface components.
        if (null != keyboardText)
        {
            keyboardText.text = text;
        }
        else
        {
            Debug.Log("Keyboard text is null....");
        }
    }

    private const string DD_KEYBOARD_NOT_INSTALLED_MSG =
    "Please update the Daydream Keyboard app from the Play Store.";
    public override void OnKeyboardError(GvrKeyboardError errCode)
    {
        Debug.Log("Calling Keyboard Error Delegate: ");
        switch (errCode)
        {
            default:
                break;
            case GvrKeyboardError.UNKNOWN:
                Debug.Log("Unknown Error");
                break;
            case GvrKeyboardError.SERVICE_NOT_CONNECTED:
                Debug.Log("Service not connected");
                break;
            case GvrKeyboardError.NO_LOCALES_FOUND:
                Debug.Log("No locales found");
                break;
            case GvrKeyboardError.SDK_LOAD_FAILED:
                Debug.LogWarning(DD_KEYBOARD_NOT_INSTALLED_MSG);
                if (null != keyboardText)
                {
                    keyboardText.text = DD_KEYBOARD_NOT_INSTALLED_MSG;
                }
                break;
        }
    }

    public override void OnKeyboardEnterPressed(string text)
    {
        Debug.Log("Calling Keyboard Enter Pressed Delegate: " + text);
    }
    #endregion
}
