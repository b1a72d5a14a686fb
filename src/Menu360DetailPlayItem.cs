/*
 * Gaze item that starts the video shown in its info panel. It asks the content server for a URL
 * using the panel's title and switches the menu state to 2D or 360 playback. When the answer
 * arrives, it prepares the video on the stored menu.
 */
using TMPro;
using UnityEngine;

public class Menu360DetailPlayItem : Menu360Item
{
    Menu360 m_kMenu360;
    public override void Activate(Menu360 p_kMenuClass)
    {
        m_kMenu360 = p_kMenuClass;
        string kName = GetComponentInParent<MenuInfoPanel>().m_kVideoTitle.text;
        CMSHandler.instance().SendUrlRequest(Content => { GetStreamURL(Content, kName); }, WaitForDownload, kName);
        Singleton<MenuManager>.instance.ChangeState(Singleton<MenuManager>.instance.GetCurrentState() == MenuStates.Menu2D ? MenuStates.Play2D : MenuStates.Play360);
    }

    public void GetStreamURL(JSONNode kContent, string kName)
    {
        string kVideoURL = kContent["url"].Value;
        m_kMenu360.PrepareVideo(kVideoURL);
        Debug.Log("PlayerURL=\"" + kVideoURL + "\"");
    }

    public void WaitForDownload(float fProgress)
    {
    }
}
