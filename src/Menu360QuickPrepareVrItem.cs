/*
 * Gaze item that shows or hides the linked switch button on each activation.
 */
using UnityEngine;

public class Menu360QuickPrepareVrItem : Menu360Item
{
    [SerializeField]
    private GameObject m_kSwitchButton;

    public override void Activate(Menu360 p_kMenuClass)
    {
        m_kSwitchButton.SetActive(!m_kSwitchButton.activeSelf);
    }
}
