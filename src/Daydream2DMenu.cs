/*
 * Runs a flat, click-driven video menu. At start it hides every panel and asks the content server
 * for the stream list. GetStreams turns that list into one button per entry, placed under either
 * the 360 panel or the 2D panel. A click on empty space opens the menu panel for five seconds, and
 * the Show methods replace it with one content panel. Pressing an entry's button hides its panel
 * and asks the server for that stream's URL by name; GetStreamURL puts the URL on the matching
 * player and prepares it, and the prepared callback starts playback.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.XR;

public class Daydream2DMenu : MonoBehaviour {

    [SerializeField]
    public Transform m_kVideoPrefab;

    [SerializeField]
    private GameObject m_kVideo360Panel;
    [SerializeField]
    private GameObject m_kVideo2DPanel;

    [SerializeField]
    private GameObject m_kMenuPanel;

    [SerializeField]
    private GameObject m_kTwitterPanel;

    [SerializeField]
    private GameObject m_kYoutubePanel;

    /// <summary>
    /// Two separate players, so a 360 stream and a flat stream each keep their own path and
    /// prepared listener.
    /// </summary>
    [SerializeField]
    private UMP.UniversalMediaPlayer m_k360Player;
    [SerializeField]
    private UMP.UniversalMediaPlayer m_k2DPlayer;

    [SerializeField]
    private string m_kCmsAddress = "172.31.13.149:50000";

    // Use this for initialization
    void Start()
    {
        // The address is set before the content request below, which is sent to it.
        CMSHandler.instance().SetIpAddresse(m_kCmsAddress);

        if (m_kVideo360Panel != null) m_kVideo360Panel.SetActive(false);
        if (m_kVideo2DPanel != null) m_kVideo2DPanel.SetActive(false);
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
        if (m_kTwitterPanel != null) m_kTwitterPanel.SetActive(false);
        if (m_kYoutubePanel != null) m_kYoutubePanel.SetActive(false);

        // GetStreams receives the answer; WaitForDownload receives progress reports and ignores
        // them.
        CMSHandler.instance().SendContentRequest(GetStreams, WaitForDownload);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // While any content panel is open, clicks do not bring the menu back.
            if (m_kVideo360Panel.activeSelf == true) return;
            if (m_kVideo2DPanel.activeSelf == true) return;
            if (m_kTwitterPanel.activeSelf == true) return;
            if (m_kYoutubePanel.activeSelf == true) return;

            // Cancelling first restarts the timer, so each click keeps the menu up for another
            // five seconds instead of an earlier timer closing it.
            CancelInvoke("CloseMenu");
            if (m_kMenuPanel != null) m_kMenuPanel.SetActive(true);
            Invoke("CloseMenu", 5);
        }
    }

    void CloseMenu()
    {
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
    }

    public void Show360Panel()
    {
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
        if (m_kVideo360Panel != null) m_kVideo360Panel.SetActive(true);
    }

    public void Show2DPanel()
    {
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
        if (m_kVideo2DPanel != null) m_kVideo2DPanel.SetActive(true);
    }

    public void ShowTwitterPanel()
    {
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
        if (m_kTwitterPanel != null) m_kTwitterPanel.SetActive(true);
    }

    public void ShowYoutubePanel()
    {
        if (m_kMenuPanel != null) m_kMenuPanel.SetActive(false);
        if (m_kYoutubePanel != null) m_kYoutubePanel.SetActive(true);
    }

    public void GetStreams(JSONNode kContent)
    {
        // Two passes over the same array: entries of type "360" are built first, then "plane"
        // entries, and any other type is skipped. Within each panel the server's order is kept.
        JSONArray kArray = kContent.AsArray;
        for (int i = 0; i < kArray.Count; i++)
        {
            if (kArray[i]["type"].Value == "360")
            {
                Transform kNewContentEntry = Instantiate(m_kVideoPrefab);
                StreamVideoUI kVideoUI = kNewContentEntry.GetComponent<StreamVideoUI>();
                kVideoUI.videoName.text = kArray[i]["name"];
                kVideoUI.text.text = kArray[i]["description"];
                // The thumbnail loads in a coroutine, so the entry appears at once and its picture
                // follows when the download ends.
                StartCoroutine(loadUserPic(kArray[i]["thumbnail"], kVideoUI.KProfilePic));
                // The lambda reads the label when the button is clicked, so the name sent to the
                // server is whatever the label shows at that moment.
                kVideoUI.button.onClick.AddListener(() => { Play360Video(kVideoUI.videoName.text); });
                // Passing false keeps the prefab's local layout under the panel instead of its
                // world position.
                kNewContentEntry.transform.SetParent(m_kVideo360Panel.transform, false);
            }
        }

        for (int i = 0; i < kArray.Count; i++)
        {
            if (kArray[i]["type"].Value == "plane")
            {
                Transform kNewContentEntry = Instantiate(m_kVideoPrefab);
                StreamVideoUI kVideoUI = kNewContentEntry.GetComponent<StreamVideoUI>();
                kVideoUI.videoName.text = kArray[i]["name"];
                kVideoUI.text.text = kArray[i]["description"];
                StartCoroutine(loadUserPic(kArray[i]["thumbnail"], kVideoUI.KProfilePic));
                kVideoUI.button.onClick.AddListener(() => { Play2DVideo(kVideoUI.videoName.text); });
                kNewContentEntry.transform.SetParent(m_kVideo2DPanel.transform, false);
            }
        }
    }

    /// <summary>
    /// Downloads the image at the URL, waits for the download to finish, then puts the resulting
    /// texture on the given RawImage.
    /// </summary>
    private IEnumerator loadUserPic(string kImageURL, RawImage kImageUItoFill)
    {
        Texture2D kImageTexture = new Texture2D(0, 0);
        WWW www = new WWW(kImageURL);
        yield return www;
        Destroy(kImageTexture);
        kImageTexture = www.texture;
        kImageUItoFill.texture = kImageTexture;
    }

    /// <summary>
    /// Progress callback the CMS requests require; it does nothing.
    /// </summary>
    public void WaitForDownload(float fProgress)
    {
    }

    //Start Playing
    public void Play360Video(string p_kCameraName)
    {
        if (m_kVideo360Panel != null) m_kVideo360Panel.SetActive(false);
        // The lambda keeps the name and marks the request as 360, so the answer goes to the 360
        // player.
        CMSHandler.instance().SendUrlRequest(Content => { GetStreamURL(Content, p_kCameraName, true); }, WaitForDownload, p_kCameraName);
    }

    public void Play2DVideo(string p_kCameraName)
    {
        if (m_kVideo2DPanel != null) m_kVideo2DPanel.SetActive(false);
        CMSHandler.instance().SendUrlRequest(Content => { GetStreamURL(Content, p_kCameraName, false); }, WaitForDownload, p_kCameraName);
    }

    /// <summary>
    /// The prepared listener is taken off before it is added, so each prepare calls Play once.
    /// </summary>
    public void GetStreamURL(JSONNode kContent, string kName, bool bIs360)
    {
        // The answer is read for the stream address under "url".
        string kVideoURL = kContent["url"].Value;
        Debug.Log(kVideoURL);
        if (bIs360 == true)
        {
            m_k360Player.Path = kVideoURL;
            m_k360Player.EventManager.PlayerPreparedListener -= VideoPrepareDone360;
            m_k360Player.EventManager.PlayerPreparedListener += VideoPrepareDone360;
            m_k360Player.Prepare();
        }
        else
        {
            m_k2DPlayer.Path = kVideoURL;
            m_k2DPlayer.EventManager.PlayerPreparedListener -= VideoPrepareDone2D;
            m_k2DPlayer.EventManager.PlayerPreparedListener += VideoPrepareDone2D;
            m_k2DPlayer.Prepare();
        }
    }

    /// <summary>
    /// Width and height are ignored; playback starts as soon as the stream is ready.
    /// </summary>
    public void VideoPrepareDone360(int Width, int Height)
    {
        m_k360Player.Play();
    }

    public void VideoPrepareDone2D(int Width, int Height)
    {
        m_k2DPlayer.Play();
    }

    public void CloseTwitterMenu()
    {
        if (m_kTwitterPanel != null) m_kTwitterPanel.SetActive(false);
    }

    public void CloseYoutubeMenu()
    {
        if (m_kYoutubePanel != null) m_kYoutubePanel.SetActive(false);
    }

    /// <summary>
    /// Plays a directly given address on the 2D player without asking the content server. The
    /// listener is reset the same way as in GetStreamURL.
    /// </summary>
    public void Play2DYTVideo(string p_kUrl)
    {
        m_k2DPlayer.Path = p_kUrl;
        m_k2DPlayer.EventManager.PlayerPreparedListener -= VideoPrepareDone2D;
        m_k2DPlayer.EventManager.PlayerPreparedListener += VideoPrepareDone2D;
        m_k2DPlayer.Prepare();
    }

}
