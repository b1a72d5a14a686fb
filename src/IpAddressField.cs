/*
 * Hooks the InputField's character validation so typing can only produce an IPv4-style address
 * with a port: digits, up to three dots and one colon after them. Returning '\0' rejects the typed
 * character.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class IpAddressField : MonoBehaviour
{
    private InputField m_kInput;

    public void Awake()
    {
        m_kInput = GetComponent<InputField>();
        m_kInput.onValidateInput += OnValidateInput;
        // Hides the mobile keyboard's own text line, so only the field shows what was typed.
        TouchScreenKeyboard.hideInput = true;
    }
    public char OnValidateInput(string text, int charIndex, char addedChar)
    {
        if (addedChar == '.')
        {
            // The text checked is the text before insertion, so a count above 2 means three dots
            // are already there and a fourth is refused.
            if (text.Count(c => c == '.') > 2)
            {
                return '\0';
            }
            // No dot may be added once the port part has started.
            if (text.Contains(':'))
            {
                return '\0';
            }
            if (charIndex == 0)
            {
                return '\0';
            }
            // Only the character before the cursor is checked, so this stops "..", but not a dot
            // typed just in front of another dot.
            if (text[charIndex - 1] == '.')
            {
                return '\0';
            }
            return addedChar;
        }
        if (addedChar == ':')
        {
            // A colon is accepted only once, after all three dots, not first and not after a dot.
            if (text.Count(c => c == '.') < 3)
            {
                return '\0';
            }
            if (text.Count(c => c == ':') > 0)
            {
                return '\0';
            }
            if (charIndex == 0 || text[charIndex - 1] == '.')
            {
                return '\0';
            }
            return addedChar;
        }

        // Any character other than a digit, a dot or a colon is rejected.
        if (char.IsDigit(addedChar))
        {
            return addedChar;
        }
        return '\0';
    }
}
