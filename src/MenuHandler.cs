/*
 * Moves the user through the menus: CMS address entry, then the stream list, then the 2D stream
 * list, then screen placement, then playback. It calls CMSHandler with each StreamMenu's
 * GetStreams as the result callback and WaitForDownload as the progress callback.
 */
using System.Linq;
using UnityEngine;
public class MenuHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject m_kCMSMenu;
    [SerializeField]
    private StreamMenu m_kStreamMenu;
    [SerializeField]
    private StreamMenu m_k2DStreamMenu;
    [SerializeField]
    private ScreenPlacementMenu m_k2DScreenPlaceMenu;



    public void GetStreams(string kCMSIpAddress)
    {
        // If the address does not pass the check, the method returns without changing anything and
        // the CMS menu stays open.
        if (!isIP(kCMSIpAddress))
        {
            return;
        }
        // The address must be stored before the request is sent, because the request URL is built
        // from it.
        CMSHandler.instance().SetIpAddresse(kCMSIpAddress);  
        m_kCMSMenu.SetActive(false);
        m_kStreamMenu.gameObject.SetActive(true);
        CMSHandler.instance().SendContentRequest(m_kStreamMenu.GetStreams, m_kStreamMenu.WaitForDownload);
    }

    public void Get2DStreams()
    {
        m_kStreamMenu.gameObject.SetActive(false);
        m_k2DStreamMenu.gameObject.SetActive(true);
        CMSHandler.instance().SendContent2dRequest(m_k2DStreamMenu.GetStreams, m_k2DStreamMenu.WaitForDownload);
    }

    public void Place2DWindow()
    {
        m_k2DStreamMenu.gameObject.SetActive(false);
        m_k2DScreenPlaceMenu.gameObject.SetActive(true);
    }

    public void startPlaying()
    {
        m_kCMSMenu.SetActive(false);
        m_kStreamMenu.gameObject.SetActive(false);
        m_k2DStreamMenu.gameObject.SetActive(false);
        m_k2DScreenPlaceMenu.gameObject.SetActive(false);
        // Both stream menus are told to start their video after every menu panel is hidden.
        m_kStreamMenu.StartVideo();
       
        m_k2DStreamMenu.StartVideo();
    }
   
    private bool isIP(string kCMSIpAddress)
    {
        
        if(kCMSIpAddress.Count(c => c == '.') != 3)
        {
            return false;
        }
        if (!kCMSIpAddress.Contains(":"))
        {
            return false;
        }
        return true;
    }
}
