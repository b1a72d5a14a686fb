/*
 * Lets a UI set a URL, from an input field or a plain string, and then plays it on the assigned
 * MediaPlayerCtrl by setting its file name before calling Play.
 */
using UnityEngine.UI;
using UnityEngine;

public class TestEasyMovieTexture : MonoBehaviour
{
    public MediaPlayerCtrl m_kControl;

    string m_kUrl;

    public void setUrl(InputField kInputField)
    {
        m_kUrl = kInputField.text;
    }

    public void setUrl(string kNewUrl)
    {
        m_kUrl = kNewUrl;
    }

    public void StreamUrl()
    {
        Debug.Log(gameObject.name + ":TestEasyMovieTexture: Control: " + m_kControl.gameObject.name);
        Debug.Log(m_kControl.gameObject.name + ":Stream: " + m_kUrl);

        m_kControl.m_strFileName = m_kUrl;
        m_kControl.Play();
    }
}
