/*
 * Shows a given input string on a UI text field, prefixed with "Debug: ".
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterText : MonoBehaviour
{
    [SerializeField]
    public Text m_kDebugText;

    public void DebugInput(string kInput)
    {
        m_kDebugText.text = "Debug: " + kInput;
    }
}
