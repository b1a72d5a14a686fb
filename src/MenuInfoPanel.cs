using TMPro;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Holds the detail panel's text fields and path, filled by Menu360.ShowInfoPanel and read by the
/// play item.
/// </summary>
public class MenuInfoPanel : MonoBehaviour
{
    //video title, author name, description
    public TextMeshPro m_kVideoTitle;
    public TextMeshPro m_kVideoAuthor;
    public TextMeshPro m_kVideoDescription;
    /// <summary>
    /// Set when the panel opens; playback looks the stream up by title instead.
    /// </summary>
    public string m_kVideoPath;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
