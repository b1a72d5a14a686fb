/*
 * Base for menus that list stream cameras and load one: GetStreams builds a button per entry of a
 * JSON array, each button calls SelectCam with its name, and SelectCam asks CMSHandler for that
 * camera's stream, reporting progress to WaitForDownload and handing the answer to the subclass's
 * GetStream. The parent object must carry a MenuHandler, which Awake caches for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class StreamMenu :MonoBehaviour
{
    public delegate void StreamButtonCall(string kCamName);

    protected enum Streamtypes {VR360=0, CornerTexture };
    [SerializeField]
    protected Streamtypes m_kStreamType;

    [SerializeField]
    GameObject m_kStreamButtonPrefab;
    [SerializeField]
    GameObject m_kStreamWindow;
    [SerializeField]
    GameObject m_kStreamContentParent;
    [SerializeField]
    GameObject m_kStandbyWindow;

    [SerializeField]
    Text m_kProgressDisplay;

    protected MenuHandler m_kHandler;
    
    public abstract void GetStream(JSONNode kContent);
    public abstract void StartVideo();
    
    void Awake()
    {
         m_kHandler = transform.parent.GetComponent<MenuHandler>();
    }
    public void GetStreams(JSONNode kContent)
    {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // while this loop removes every old button.
        for (int i = 0; i < m_kStreamContentParent.transform.childCount; i++)
        {
            Destroy(m_kStreamContentParent.transform.GetChild(i).gameObject);
        }

        JSONArray kStreamArray = kContent.AsArray;

        for (int i = 0; i < kStreamArray.Count; i++)
        {
            GameObject kNewStreamButtonObj = Instantiate(m_kStreamButtonPrefab, m_kStreamContentParent.transform);
            StreamButton kNewStreamButton = kNewStreamButtonObj.GetComponent<StreamButton>();
            // Only the "name" field of each array entry is used.
            kNewStreamButton.initialize(kStreamArray[i]["name"].Value, new StreamButtonCall(SelectCam));
        }

        m_kStandbyWindow.SetActive(false);
        m_kStreamWindow.SetActive(true);

    }

    public void WaitForDownload(float fProgress)
    {
        // Progress is expected in the range 0 to 1; for example 0.42 is shown as "Streams
        // Loading... 42%".
        m_kProgressDisplay.text = "Streams Loading... " + (fProgress*100.0f).ToString("F0") + "%";
    }

    public void SelectCam(string kCamName)
    {
        CMSHandler.instance().SendUrlRequest(GetStream, WaitForDownload, kCamName);
    }
}
