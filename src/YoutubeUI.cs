/*
 * Holds the Inspector-assigned UI elements of one video entry (thumbnail, title,
 * channel/views/release line, info text and buttons) and exposes them so other code can fill them
 * in. The class only stores references and does not update anything itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class YoutubeUI : MonoBehaviour
{
    [SerializeField]
    private Button m_kVideoButton;

    [SerializeField]
    private RawImage m_kVideoThumbnail;

    [SerializeField]
    private Text m_kVideoName;

    [SerializeField]
    private Text m_kVideoChannelViewsRelease;

    [SerializeField]
    private Text m_kInfoText;

    /// <summary>
    /// Like and comment buttons are public fields with no matching property, so callers reach them
    /// directly.
    /// </summary>
    [SerializeField]
    public Button m_kLikeButton;

    [SerializeField]
    public Button m_kCommentButton;
    
    public RawImage videoThumb
    {
        get { return m_kVideoThumbnail; }
        set { m_kVideoThumbnail = value; }
    }

    public Text videoName
    {
        get { return m_kVideoName; }
        set { m_kVideoName = value; }
    }

    public Text videoChannelViewsRelease
    {
        get { return m_kVideoChannelViewsRelease; }
        set { m_kVideoChannelViewsRelease = value; }
    }

    public Text videoInfo
    {
        get { return m_kInfoText; }
        set { m_kInfoText = value; }
    }

    public Button videoButton
    {
        get { return m_kVideoButton; }
        set { m_kVideoButton = value; }
    }
}
