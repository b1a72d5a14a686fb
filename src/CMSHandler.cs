/*
 * Keeps one shared handler that sends HTTP GET requests to a host:port set by SetIpAddresse,
 * checks them each frame in Update, parses the response text as JSON and passes it to the caller's
 * callback. The content request and the stream URL request each have their own request field, but
 * they share one callback field, so each send replaces the callback stored by the one before.
 * SetIpAddresse must be called before any send, because the URLs are built from the stored address
 * each time they are requested.
 */
using UnityEngine;
// -------------------------------------------------------------------

public class CMSHandler : MonoBehaviour
{
    // -------------------------------------------------------------------
    // Declarations

    public delegate void OnContentReceived ( JSONNode kContent );
    public delegate void OnRequestUpdate ( float fProgress );

    private string                      m_kIpAddresse = "";
    private UnityHTTP.Request           m_kRequest = null;
    private OnContentReceived           OnContentRequestFinished = null;
    private OnRequestUpdate             OnProgressUpdate = null;

    private UnityHTTP.Request           m_kUrlRequest = null;

    // -------------------------------------------------------------------
    // Class methods

     private static CMSHandler m_kInstance;
    public static CMSHandler instance()
    {
        return m_kInstance;
    }
    private void Awake()
    {
        // A second instance destroys its own GameObject, so the first handler stays the one
        // returned by instance().
        if (instance() != null)
        {
            Destroy(gameObject);
            return;
        }

        m_kInstance = this;
    }

    private string ContentCommand()
    {
        return "http://" + m_kIpAddresse + "/getContentList";
    }
    private string Content2dCommand()
    {
        return "http://" + m_kIpAddresse + "/getContentList";
    }

    private string UrlCommand()
    {
        return "http://" + m_kIpAddresse + "/getStreamURL";

    }

    public void SetIpAddresse(string kIp)
    {
        m_kIpAddresse = kIp;
    }

    public void SendContentRequest(OnContentReceived onFinished, OnRequestUpdate onProgress)
    {
        // Wraps the caller's callback so the answer is logged after the caller has handled it.
        OnContentRequestFinished = (JSONNode kContent) => { onFinished(kContent); Debug.Log("Get content answer: \"" + kContent.Value + "\""); };
        OnProgressUpdate = onProgress;
        Debug.Log("Get content request: \"" + ContentCommand() + "\"");
        m_kRequest = new UnityHTTP.Request("get", ContentCommand());
        m_kRequest.Send();
    }
    public void SendContent2dRequest(OnContentReceived onFinished, OnRequestUpdate onProgress)
    {
        OnContentRequestFinished = (JSONNode kContent) => { onFinished(kContent); Debug.Log("Get 2D content answer: \"" + kContent.Value + "\""); };
        OnProgressUpdate = onProgress;
        Debug.Log("Get 2D content request: \"" + ContentCommand() + "\"");
        m_kRequest = new UnityHTTP.Request("get", Content2dCommand());
        m_kRequest.Send();
    }

    public void SendUrlRequest(OnContentReceived onFinished, OnRequestUpdate onProgress, string kCam)
    {
        OnContentRequestFinished = onFinished;
        OnProgressUpdate = onProgress;
        WWWForm kForm = new WWWForm();
        kForm.AddField("name", kCam);
        // The camera name goes in a form field named "name" on the request to the stream URL
        // endpoint.
        m_kUrlRequest = new UnityHTTP.Request("get", UrlCommand(), kForm);
        Debug.Log("GetStreamURL body: \"name:" + kCam + "\"");
        Debug.Log("GetStreamURL request: \"" + UrlCommand()  + "\"");
        m_kUrlRequest.Send();
    }

    public void Update()
    {
       if (m_kRequest != null)
        {
            if (m_kRequest.isDone)
            {
                // A null response skips the callback, but the request is still cleared below.
                if(m_kRequest.response != null)
                {
                    JSONNode kRoot = JSON.Parse(m_kRequest.response.Text);
                    OnContentRequestFinished(kRoot);
                }

                // Clearing the field stops the same finished request from being parsed and
                // delivered again next frame.
                m_kRequest = null;
            }
        }
        // any url request
        else if (m_kUrlRequest != null)
        {
            // The URL request is only checked in frames with no pending content request, so its
            // answer waits until any content request has finished.
            if (m_kUrlRequest.isDone)
            {
                if (m_kUrlRequest.response != null)
                {
                    JSONNode kRoot = JSON.Parse(m_kUrlRequest.response.Text);
                    OnContentRequestFinished(kRoot);
                }

                m_kUrlRequest = null;
            }
        }
    }
   
}
