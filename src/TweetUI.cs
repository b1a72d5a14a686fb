/*
 * Holds the Inspector-assigned UI elements of one tweet view and exposes them through properties,
 * so other code can fill in names, text, counts, images, profile picture and video for a Tweet.
 * The view does no work itself: the properties are plain pass-throughs, except mediaPlayer, which
 * activates the player's GameObject whenever it is read or assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;

public class TweetUI : MonoBehaviour
{
    [SerializeField]
    private Text m_kTweetUserName;
    [SerializeField]
    private Text m_kTweetScreenName;
    [SerializeField]
    private Text m_kText;
    [SerializeField]
    private TextMeshProUGUI m_kRetweetCount;
    [SerializeField]
    private TextMeshProUGUI m_kLikeCount;
    [SerializeField]
    private Button m_kButton;
    /// <summary>
    /// One Image per slot in the image panel; the number of slots is set in the Inspector.
    /// </summary>
    [SerializeField]
    private List<Image> m_kImage;
    [SerializeField]
    private GameObject m_kImagePanel;
    [SerializeField]
    private GameObject m_kVideoPanel;
    [SerializeField]
    private VideoPlayer m_kMediaPlayer;
    [SerializeField]
    private RawImage m_kMediaPlayerRawImage;
    [SerializeField]
    private RawImage m_kProfilePic;
    /// <summary>
    /// The Tweet this view shows; it is kept only for other code to read and write, and nothing
    /// here copies it into the UI elements.
    /// </summary>
    [SerializeField]
    private Tweet m_kTweetData;
    /// <summary>
    /// These buttons are public fields with no property, so callers use the fields directly, for
    /// example to add click listeners.
    /// </summary>
    [SerializeField]
    public Button m_kLikeButton;

    [SerializeField]
    public Button m_kCommentButton;

    [SerializeField]
    public Button m_kRetweetButton;

    public Tweet tweetData { get { return m_kTweetData; } set { m_kTweetData = value; } }

    public Text text
    {
        get { return m_kText; }
        set { m_kText = value; }
    }

    public Text tweetUserName
    {
        get { return m_kTweetUserName; }
        set { m_kTweetUserName = value; }
    }

    public Text tweetScreenName
    {
        get { return m_kTweetScreenName; }
        set { m_kTweetScreenName = value; }
    }
    public Button button
    {
        get { return m_kButton; }
        set { m_kButton = value; }
    }

    public List<Image> image
    {
        get { return m_kImage; }
        set { m_kImage = value; }
    }

    public VideoPlayer mediaPlayer
    {
        // Reading the player switches its GameObject on each time, so fetching it also makes the
        // video visible.
        get
        {
            m_kMediaPlayer.gameObject.SetActive(true);
            return m_kMediaPlayer;
        }
        // The new player is activated right away; assigning null throws, because gameObject is
        // read from it.
        set
        { 
            m_kMediaPlayer = value;
            m_kMediaPlayer.gameObject.SetActive(true);
        }
    }

    public RawImage mediaPlayerImage
    {
        get { return m_kMediaPlayerRawImage; }
        set { m_kMediaPlayerRawImage = value; }
    }

    public GameObject imagePanel
    {
        get { return m_kImagePanel; }
        set { m_kImagePanel = value; }
    }

    public GameObject videoPanel
    {
        get { return m_kVideoPanel; }
        set { m_kVideoPanel = value; }
    }

    public TextMeshProUGUI kRetweetCount
    {
        get { return m_kRetweetCount; }
        set { m_kRetweetCount = value; }
    }

    public TextMeshProUGUI kLikeCount
    {
        get { return m_kLikeCount; }
        set { m_kLikeCount = value; }
    }

    public RawImage KProfilePic {
        get { return m_kProfilePic; }
        set { m_kProfilePic = value; }
    }

    /// <summary>
    /// Empty, so every reference must come from the Inspector or from the setters.
    /// </summary>
    public void Awake()
    {
    }
}
