/*
 * Gaze item that opens the info panel with its own name and video path.
 */
using UnityEngine;

public class Menu360StreamItem : Menu360Item
{
    public override void Activate(Menu360 p_kMenuClass)
    {
        p_kMenuClass.ShowInfoPanel(kVideoName, "demo_author", "Awesome Red Bull Ride!", m_kVideoPath);
    }
}
