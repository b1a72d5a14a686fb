/*
 * Stream menu that plays a chosen camera through a MediaPlayerCtrl: GetStream stores the "url"
 * from the answer as the player's file name, hides this menu and tells the MenuHandler to move on,
 * while StartVideo starts playback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class StreamMenuEasyMovieTexture : StreamMenu
{
    public MediaPlayerCtrl m_kVideoPlayer;

    public override void GetStream(JSONNode kContent)
    {
        Debug.Log("getURLStream answer: \"" + kContent.Value + "\"");

        String url = kContent["url"].Value;
        Debug.Log("PlayerURL=\"" + url + "\"");
        m_kVideoPlayer.m_strFileName = url;

        gameObject.SetActive(false);
        // A 360 menu continues to the 2D stream list; a corner-texture menu places the 2D window
        // instead.
        if (m_kStreamType == Streamtypes.VR360)
        {
            m_kHandler.Get2DStreams();
        }
        else
        {
            m_kHandler.Place2DWindow();
        }
    }

    public override void StartVideo()
    {
        m_kVideoPlayer.Play();
    }
     
     public void TestStream()
    {
        Debug.Log(m_kVideoPlayer.m_strFileName = "https://media.example/tmp-video/360_VR_Master_Series_Free_Download_Crystal_Shower_Falls.mp4");
        m_kVideoPlayer.Play();
        gameObject.SetActive(false);
    }

}
