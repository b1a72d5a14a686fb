/*
 * Gaze item that switches to the Video360 state and stops the menu's video.
 */
using UnityEngine;

public class Menu360QuickRemoveItem : Menu360Item
{
    public override void Activate(Menu360 p_kMenuClass)
    {
        Singleton<MenuManager>.instance.ChangeState(MenuStates.Video360);
        p_kMenuClass.StopVideo();
    }
}
