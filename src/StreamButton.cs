/*
 * Labels a list button with a camera name and, when clicked, passes that name to the callback
 * supplied by the stream menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class StreamButton : MonoBehaviour {

    [SerializeField]
    private Text m_kNameText;

    private Button m_kButton;
    StreamMenu m_kMenu;
    string m_kStreamCamName;

    private void Awake()
    {
        m_kButton = GetComponent<Button>();
    }


    public void initialize(string kName, StreamMenu.StreamButtonCall call)
    {
        // Looked up again so the button is set even when Awake has not run yet.
        m_kButton = GetComponent<Button>();
        
        m_kStreamCamName = kName;

        m_kNameText.text = "Name: " + m_kStreamCamName;

        m_kButton.onClick.AddListener(() => call(m_kStreamCamName));
    }
}
