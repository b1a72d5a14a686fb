/*
 * Builds a ring of selectable stream items around the world origin for the gaze menu and lays it
 * out. Start creates items for the streams set in the inspector, and each enable asks the content
 * server for more, which GetStreams appends after them. Every frame RotateCarousel places the
 * items on a circle tilted with the camera's pitch and turns them toward the camera. Stream items
 * open the info panel through ShowInfoPanel, and the play item feeds a URL into PrepareVideo. The
 * prepared listener added in Start then starts playback, and StopVideo resets the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class Menu360 : MonoBehaviour
{
    [SerializeField]
    private Texture m_kPlayerDefaultTexture = null;

    // UniversalMediaPlayer
    [SerializeField]
    private UMP.UniversalMediaPlayer m_VideoPlayer = null;

    [SerializeField]
    private GameObject m_kInfoPanel;

    [SerializeField]
    private GameObject m_kStreamPrefab;

    /// <summary>
    /// Paths set in the inspector; their items occupy the first places in m_kVideoStreams.
    /// </summary>
    [SerializeField]
    private List<string> m_iStreams;

    /// <summary>
    /// Radius of the item circle around the world origin, and the header's distance in front of the
    /// camera.
    /// </summary>
    [SerializeField]
    private float m_fRadius;

    [SerializeField]
    private GameObject m_kHeader;

    /// <summary>
    /// All item objects in carousel order; RotateCarousel positions them by index.
    /// </summary>
    private List<GameObject> m_kVideoStreams;

    void Awake()
    {
        m_kInfoPanel.SetActive(false);
    }

    void Start()
    {
        // This repeats what OnEnable does, since in Unity OnEnable runs before Start on the first
        // enable.
        Singleton<GazeInput>.instance.SetActiveLayer("MainMenu");

        int iNumberOfStreams = m_iStreams.Count;
        m_kVideoStreams = new List<GameObject>();

        for (int i = 0; i < iNumberOfStreams; i++)
        {
            GameObject go = Instantiate(m_kStreamPrefab, transform);
            go.GetComponentInChildren<Menu360Item>().m_kVideoPath = m_iStreams[i];
            go.GetComponentInChildren<Menu360Item>().kVideoName = "Red Bull F1 Racing";
            m_kVideoStreams.Add(go);
        }

        // Added once here, so every later Prepare on this player ends in Play.
        m_VideoPlayer.EventManager.PlayerPreparedListener += VideoPrepareDone;
    } 

    // Update is called once per frame
    void Update()
    {
        RotateCarousel();

    }

    /// <summary>
    /// Each enable asks the server again; GetStreams replaces the entries of the earlier answer.
    /// </summary>
    void OnEnable()
    {
        CMSHandler.instance().SendContentRequest(GetStreams, WaitForDownload);
        Singleton<GazeInput>.instance.SetActiveLayer("MainMenu");
        Singleton<GazeInput>.instance.Set360Menu(this);

        HideInfoPanel();
    }

    public void GetStreams(JSONNode kContent)
    {
        // Entries past the inspector's streams come from an earlier answer and are replaced.
        for (int i = m_kVideoStreams.Count - 1; i >= m_iStreams.Count; i--)
        {
            Destroy(m_kVideoStreams[i]);
            m_kVideoStreams.RemoveAt(i);
        }
        JSONArray kArray = kContent.AsArray;
        for (int i=0;i<kArray.Count;i++)
        {
            string kVideoName = kArray[i]["name"].Value;
            GameObject kStream = Instantiate(m_kStreamPrefab, transform);
            // Items built from the answer get only a name; their video path is not set here.
            kStream.GetComponentInChildren<Menu360Item>().kVideoName = kVideoName;
            m_kVideoStreams.Add(kStream);
        }
    }

    public void GetStreamURL(JSONNode kContent, string kName)
    {
        string kVideoURL = kContent["url"].Value;

        GameObject kStream = Instantiate(m_kStreamPrefab, transform);
        kStream.GetComponentInChildren<Menu360Item>().m_kVideoPath = kVideoURL;
        kStream.GetComponentInChildren<Menu360Item>().kVideoName = kName;
        m_kVideoStreams.Add(kStream);

        Debug.Log("getURLStream answer: \"" + kContent.Value + "\"");
        Debug.Log("PlayerURL=\"" + kVideoURL + "\"");
    }

    public void WaitForDownload(float fProgress)
    {
    }

    void OnDisable()
    {
        HideInfoPanel();
    }


    public void ShowInfoPanel(string p_kTitle, string p_kAuthor, string p_kDescription, string p_kVideoPath)
    {
        MenuInfoPanel kMenuInfo = m_kInfoPanel.GetComponent<MenuInfoPanel>();
        kMenuInfo.m_kVideoAuthor.text = p_kAuthor;
        kMenuInfo.m_kVideoTitle.text = p_kTitle;
        kMenuInfo.m_kVideoDescription.text = p_kDescription;
        kMenuInfo.m_kVideoPath = p_kVideoPath;

        m_kInfoPanel.SetActive(true);
    }

    public void HideInfoPanel()
    {
        m_kInfoPanel.SetActive(false);
    }

    public void PrepareVideo(string p_kVideoPath)
    {
        m_VideoPlayer.Path = p_kVideoPath;
        m_VideoPlayer.Prepare();
    }

    public void VideoPrepareDone(int Width, int Height)
    {
        m_VideoPlayer.Play();
    }

    public void StopVideo()
    {
        // Stop is required or you can go back to perpare with an other path
        m_VideoPlayer.Stop();

        // Only the first rendering object is reset, and only if it has a MeshRenderer.
        MeshRenderer kRender = m_VideoPlayer.RenderingObjects[0].GetComponent<MeshRenderer>();
        if (kRender != null)
        {
            kRender.material.SetTexture("_MainTex", m_kPlayerDefaultTexture);
        }
    }

    public void RotateCarousel()
    {
        //Move all videos around corsel
        int iCounter = 0;
        // Items sit 18 degrees apart, and iMod shifts them so the row is centred on angle zero.
        // Five items give iMod 36 and angles -36 to 36; four items give 36 - 9 = 27 and angles
        // -27, -9, 9, 27.
        int iIsEven = m_kVideoStreams.Count % 2;
        int iMod = 18 * Mathf.FloorToInt(m_kVideoStreams.Count * 0.5f);
        if (iIsEven == 0)
        {
            iMod -= 9;
        }
        // At 90 degrees the sine is 1 and the cosine about 0, so the circle lies flat with no
        // vertical offset before the tilt.
        int iRadialDeg = 90;



        // The pitch is limited to 0 to 60 or 300 to 360 degrees. Values from above 60 to below 200
        // become 60, and values from 200 to below 300 become 300, so at extreme pitches the ring
        // stays at the last allowed tilt.
        float fDegY = Camera.main.transform.localRotation.eulerAngles.x;
        if(fDegY > 60 && fDegY < 200)
        {
            fDegY = 60;
        }
        if(fDegY < 300 && fDegY > 100)
        {
            fDegY = 300;
        }
        // The 18-degree step gives 20 places; items past the twentieth are not moved.
        for (int i = 0; i < 360; i+= 18)
        {
            if(iCounter >= m_kVideoStreams.Count)
            {
                break;
            }
            float fVelocityX = m_fRadius * Mathf.Sin(Mathf.Deg2Rad * iRadialDeg) * Mathf.Sin(Mathf.Deg2Rad * (i - iMod));
            float fVelocityZ = m_fRadius * Mathf.Sin(Mathf.Deg2Rad * iRadialDeg) * Mathf.Cos(Mathf.Deg2Rad * (i - iMod));
            float fVelocityY = m_fRadius * Mathf.Cos(Mathf.Deg2Rad * iRadialDeg);

            float fPosX = fVelocityX;
            // Rotating about the X axis by the limited pitch tilts each point of the circle.
            float fPosY = (fVelocityY * Mathf.Cos(Mathf.Deg2Rad * fDegY)) - (fVelocityZ * Mathf.Sin(Mathf.Deg2Rad * fDegY));
            float fPosZ = (fVelocityY * Mathf.Sin(Mathf.Deg2Rad * fDegY)) + (fVelocityZ * Mathf.Cos(Mathf.Deg2Rad * fDegY));
            m_kVideoStreams[iCounter].transform.position = new Vector3(fPosX, fPosY, fPosZ);
            Quaternion qTarget = Quaternion.LookRotation(Camera.main.transform.position - m_kVideoStreams[iCounter].transform.position);
            Vector3 vLeaveZ = qTarget.eulerAngles;
            vLeaveZ.x = 0;
            Quaternion qNewRot = new Quaternion();
            qNewRot.eulerAngles = vLeaveZ;
            // Each item's forward points from the camera toward the item, using the camera's up
            // vector.
            m_kVideoStreams[iCounter].transform.rotation = Quaternion.LookRotation(m_kVideoStreams[iCounter].transform.position - Camera.main.transform.position, Camera.main.transform.up);
            iCounter++;
        }

        // The header follows the camera's forward only while the pitch is strictly inside the
        // limits, not when it is held at 60 or 300.
        if(fDegY < 60 || fDegY > 300)
        {
            m_kHeader.transform.position = Camera.main.transform.position + Camera.main.transform.forward * m_fRadius;
            m_kHeader.transform.rotation = Quaternion.LookRotation(m_kHeader.transform.position - Camera.main.transform.position);
        }

    }
}
