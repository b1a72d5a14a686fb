// Stand-in for the Google VR SDK (a device): controller buttons, pointer, launch intent and keyboard, set by the host.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public enum GvrControllerHand
{
    Right,
    Left,
    Dominant,
    NonDominant
}

public enum GvrControllerButton
{
    App,
    TouchPadButton
}

public class GvrControllerInputDevice
{
    private readonly HashSet<GvrControllerButton> m_kPressed = new HashSet<GvrControllerButton>();
    private readonly HashSet<GvrControllerButton> m_kPressedLastFrame = new HashSet<GvrControllerButton>();

    /// <summary>
    /// The host presses and releases; down is seen in the frame a press starts, up in the frame it
    /// ends.
    /// </summary>
    public void SetButton(GvrControllerButton p_eButton, bool p_bPressed)
    {
        if (p_bPressed)
        {
            m_kPressed.Add(p_eButton);
        }
        else
        {
            m_kPressed.Remove(p_eButton);
        }
    }

    public bool GetButtonDown(GvrControllerButton p_eButton)
    {
        return m_kPressed.Contains(p_eButton) && !m_kPressedLastFrame.Contains(p_eButton);
    }

    public bool GetButtonUp(GvrControllerButton p_eButton)
    {
        return !m_kPressed.Contains(p_eButton) && m_kPressedLastFrame.Contains(p_eButton);
    }

    internal void EndFrame()
    {
        m_kPressedLastFrame.Clear();
        m_kPressedLastFrame.UnionWith(m_kPressed);
    }
}

public static class GvrControllerInput
{
    private static GvrControllerInputDevice s_kRight = new GvrControllerInputDevice();
    private static GvrControllerInputDevice s_kLeft = new GvrControllerInputDevice();

    static GvrControllerInput()
    {
        Engine.FrameEnded += () =>
        {
            s_kRight.EndFrame();
            s_kLeft.EndFrame();
        };
        Engine.Resetting += () =>
        {
            s_kRight = new GvrControllerInputDevice();
            s_kLeft = new GvrControllerInputDevice();
        };
    }

    // The user is right-handed: the dominant hand is the right one.
    public static GvrControllerInputDevice GetDevice(GvrControllerHand p_eHand)
    {
        return p_eHand == GvrControllerHand.Right || p_eHand == GvrControllerHand.Dominant ? s_kRight : s_kLeft;
    }
}

public class GvrBasePointer
{
    public Transform PointerTransform { get; set; }
    public Vector2 TouchPos { get; set; }

    public Vector3 GetPointAlongPointer(float p_fDistance)
    {
        return PointerTransform.position + PointerTransform.forward * p_fDistance;
    }
}

public static class GvrPointerInputModule
{
    public static GvrBasePointer Pointer { get; set; }
    public static RaycastResult CurrentRaycastResult { get; set; }
}

public static class GvrIntent
{
    public static bool LaunchedFromVr { get; set; }

    public static bool IsLaunchedFromVr()
    {
        return LaunchedFromVr;
    }
}

public enum GvrKeyboardError
{
    UNKNOWN,
    SERVICE_NOT_CONNECTED,
    NO_LOCALES_FOUND,
    SDK_LOAD_FAILED
}

public abstract class GvrKeyboardDelegateBase : MonoBehaviour
{
    public abstract event EventHandler KeyboardHidden;
    public abstract event EventHandler KeyboardShown;

    public abstract void OnKeyboardShow();
    public abstract void OnKeyboardHide();
    public abstract void OnKeyboardUpdate(string p_kText);
    public abstract void OnKeyboardEnterPressed(string p_kText);
    public abstract void OnKeyboardError(GvrKeyboardError p_eError);
}

namespace GoogleVR.HelloVR
{
    // The scripts name this namespace but use nothing from it.
    internal static class HelloVRNamespace
    {
    }
}
