/*
 * Builds a scrollable list of streams from a content server and plays the chosen one in a 360 or
 * flat player. Start sets the server address and requests the catalogue, which GetStreams turns
 * into list entries. Clicking an entry asks the server for that stream's URL, and GetStreamURL
 * hands it to the matching player, which plays once prepared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CMSVideoManager : MonoBehaviour
{
	public Transform m_kVideoPrefab;
	public Transform m_k2DVideoPrefab; 
	public Transform m_kVideoContent;

	public UMP.UniversalMediaPlayer m_k360Player;
	public UMP.UniversalMediaPlayer m_k2DPlayer;

	public Animator m_kMainMenuAnimator;

	public GameObject m_kDemoVideo;
	public bool m_bHideDemoVideo;

	public Renderer m_kVideoPanel;

	[SerializeField]
	private string m_kCmsAddress = "172.31.13.149:50000";
	void Start()
	{
		CMSHandler.instance().SetIpAddresse(m_kCmsAddress);    
		CMSHandler.instance().SendContentRequest(GetStreams, WaitForDownload);

		// When set, the demo entry is removed and the list height restarts at 100 before entries
		// are added.
		if(m_bHideDemoVideo)
		{
			Destroy(m_kDemoVideo.gameObject);             
			Vector2 vector2 = m_kVideoContent.GetComponent<RectTransform>().sizeDelta;
			vector2.y = 100;
			m_kVideoContent.GetComponent<RectTransform>().sizeDelta = vector2;
			m_kVideoContent.GetComponent<RectTransform>().ForceUpdateRectTransforms();
		}
	}

	public void OnPlayerImageReady( Texture2D p_Image )
	{
	}

	/// <summary>
	/// Expects a JSON array, and only elements of type "360" or "plane" become entries; two passes
	/// keep all 360 entries ahead of plane entries.
	/// </summary>
	public void GetStreams(JSONNode kContent)
	{        
		var Root = kContent.AsArray;
		for (int i = 0; i < Root.Count; i++) {
			if (Root[i]["type"].Value == "360") {
                Transform kNewVideoComponent =  Instantiate(m_kVideoPrefab);
                StreamVideoUI videoUI = kNewVideoComponent.GetComponent<StreamVideoUI>();
                videoUI.videoName.text = Root[i]["name"];
                videoUI.text.text = Root[i]["description"];
                StartCoroutine( loadUserPic( Root[i]["thumbnail"], videoUI.KProfilePic ) );

                // The label text read at click time is sent as the stream name.
                videoUI.button.onClick.AddListener(() => {  
                    Play360Video( videoUI.videoName.text ); 
                }); 

                // Each entry adds 220 to the content height, e.g. base 100 plus three entries
                // gives 760.
                Vector2 vector2 = m_kVideoContent.GetComponent<RectTransform>().sizeDelta;
                vector2.y += 220;
                m_kVideoContent.GetComponent<RectTransform>().sizeDelta = vector2;
                kNewVideoComponent.transform.SetParent(m_kVideoContent.transform, false);
            }
		}

        // One instance of the 2D prefab sits between the two groups; it adds no height and nothing
        // is filled in on it here.
        GameObject.Instantiate(m_k2DVideoPrefab).transform.SetParent(m_kVideoContent.transform, false);
        for (int i = 0; i < Root.Count; i++) {
			if (Root[i]["type"].Value == "plane") {
				Transform kNewVideoComponent =  Instantiate(m_kVideoPrefab);
				StreamVideoUI videoUI = kNewVideoComponent.GetComponent<StreamVideoUI>();
				videoUI.videoName.text = Root[i]["name"];
                videoUI.text.text = Root[i]["description"];
                StartCoroutine( loadUserPic( Root[i]["thumbnail"], videoUI.KProfilePic ) );

                videoUI.button.onClick.AddListener(() => {	
					Play2DVideo( videoUI.videoName.text ); 
				}); 

                Vector2 vector2 = m_kVideoContent.GetComponent<RectTransform>().sizeDelta;
                vector2.y += 220;
                m_kVideoContent.GetComponent<RectTransform>().sizeDelta = vector2;
                kNewVideoComponent.transform.SetParent(m_kVideoContent.transform, false);
            }
        }
	}

	/// <summary>
	/// Fetches the image and assigns it to the RawImage when done; the empty starter texture is
	/// destroyed first.
	/// </summary>
	IEnumerator loadUserPic(string kImageURL, RawImage kImageUItoFill) 
	{
		Texture2D kImageTex = new Texture2D(0, 0);
		WWW www = new WWW(kImageURL);
		yield return www;
		Destroy(kImageTex);
		kImageTex = www.texture;
		kImageUItoFill.texture = kImageTex;
	}

	/// <summary>
	/// Progress callback for every server request here; the value is ignored.
	/// </summary>
	public void WaitForDownload( float fProgress )
	{		
	}

    public void Play360Video( string p_kCameraName )
	{
		// The reply for the named stream is forwarded with the 360 flag set.
		CMSHandler.instance().SendUrlRequest( ( JSONNode Content ) => {
				GetStreamURL( Content, p_kCameraName, true );
			}, 
			WaitForDownload, 
			p_kCameraName); 
	}

	public void Play2DVideo( string p_kCameraName )
	{
		CMSHandler.instance().SendUrlRequest( ( JSONNode Content ) => {
				GetStreamURL( Content, p_kCameraName, false );
			}, 
			WaitForDownload, 
			p_kCameraName); 
	}

	public void GetStreamURL(JSONNode kContent, string kName, bool bIs360)
    {
        string kURL = kContent["url"].Value;
        Debug.Log(kURL);

		if( bIs360 )
		{
			m_k360Player.Path = kURL;
			// Removing before adding keeps one subscription, so repeated plays call Play once per
			// prepare.
			m_k360Player.EventManager.PlayerPreparedListener -= VideoPrepareDone360;
			m_k360Player.EventManager.PlayerPreparedListener += VideoPrepareDone360;
			m_k360Player.Prepare();				
		}
		else
		{
			m_k2DPlayer.Path = kURL;
			m_k2DPlayer.EventManager.PlayerPreparedListener -= VideoPrepareDone2D;
			m_k2DPlayer.EventManager.PlayerPreparedListener += VideoPrepareDone2D;
			m_k2DPlayer.Prepare();
		};
        
    }

	public void VideoPrepareDone360( int Width, int Height )
	{
		m_k360Player.Play();
	}

	public void VideoPrepareDone2D( int Width, int Height )
	{
		m_k2DPlayer.Play();
	}

	void Update(){
		GvrControllerInputDevice m_kDominantDevice = GvrControllerInput.GetDevice (GvrControllerHand.Dominant);
		// Each release of the dominant controller's App button flips the MainMenuActive flag.
		if (m_kDominantDevice.GetButtonUp (GvrControllerButton.App)) {
			m_kMainMenuAnimator.SetBool("MainMenuActive", !m_kMainMenuAnimator.GetBool("MainMenuActive") );
		}

    }
}
