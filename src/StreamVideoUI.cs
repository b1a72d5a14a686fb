/*
 * Holds the parts of one listed stream entry so the code that builds the list can fill them: the
 * name and description labels, the play button and the thumbnail image. The properties hand out
 * and replace the referenced components themselves, not their contents.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class StreamVideoUI : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI m_kName;

    [SerializeField]
    private TextMeshProUGUI m_kText;

    [SerializeField]
    private Button m_kButton;

    [SerializeField]
    private RawImage m_kProfilePic;
    /// <summary>
    /// Set in the inspector but not exposed by any property here.
    /// </summary>
    [SerializeField]
    private Tweet m_kTweetData;

    public TextMeshProUGUI text
    {
        get
        {
            return this.m_kText;
        }
        set
        {
            this.m_kText = value;
        }
    }

    public TextMeshProUGUI videoName
    {
        get
        {
            return this.m_kName;
        }
        set
        {
            this.m_kName = value;
        }
    }

    public Button button
    {
        get
        {
            return this.m_kButton;
        }
        set
        {
            this.m_kButton = value;
        }
    }

    public RawImage KProfilePic
    {
        get
        {
            return this.m_kProfilePic;
        }
        set
        {
            this.m_kProfilePic = value;
        }
    }


    public void Awake()
    {

    }
}
