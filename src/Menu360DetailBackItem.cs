/*
 * Gaze item that closes the info panel of the menu it receives.
 */
using UnityEngine;

public class Menu360DetailBackItem : Menu360Item
{
    public override void Activate(Menu360 p_kMenuClass)
    {
        p_kMenuClass.HideInfoPanel();
    }

}
