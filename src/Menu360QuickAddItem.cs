/*
 * Gaze item that switches the menu manager to the 2D menu state.
 */
using UnityEngine;

public class Menu360QuickAddItem : Menu360Item
{
    public override void Activate(Menu360 p_kMenuClass)
    {
        Singleton<MenuManager>.instance.ChangeState(MenuStates.Menu2D);
    }
}
