/*
 * Gaze item that returns the menu manager to the main menu state.
 */
using UnityEngine;

public class Menu360QuickBackItem : Menu360Item
{
    public override void Activate(Menu360 p_kMenuClass)
    {
        Singleton<MenuManager>.instance.ChangeState(MenuStates.MainMenu);
    }
}
