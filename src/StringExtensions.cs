/*
 * Shortens strings by character count, or by their rendered width in a TextMeshPro text.
 */
using UnityEngine;
using TMPro;

public static class  StringExtensions
{
    /// <summary>
    /// The ellipsis is only added when text is cut, and it is added beyond iMaxLength.
    /// </summary>
    public static string Truncate(this string kValue, int iMaxLength, bool bAddEllipsis = false)
    {
        if (kValue.Length > iMaxLength)
            return kValue.Substring(0, iMaxLength) + (bAddEllipsis ? "…" : "");
        return kValue;
    }

    /// <summary>
    /// Estimates an average width per character from the rendered width, then removes that many
    /// characters plus two. At 200 px for 20 characters, each character is 10 px; a 150 px limit
    /// means 5 characters to remove, then 2 more, leaving 13. The given text component is left
    /// showing the full string.
    /// </summary>
    public static string TruncateWithPixel(this string kValue, TextMeshProUGUI kUIText,int iMaxLength, bool bAddEllipsis = false)
    {
        kUIText.text = kValue;
        float fLenght = kUIText.preferredWidth;
        float fPerChar = fLenght / kValue.Length;
        if (fLenght > iMaxLength)
        {
            float iRemove = fLenght - iMaxLength;
            int iNewLenth = Mathf.Max(0, kValue.Length - Mathf.FloorToInt(iRemove / fPerChar) - 2);
            return kValue.Truncate(iNewLenth, bAddEllipsis);
        }
        return kValue;
    }
}
