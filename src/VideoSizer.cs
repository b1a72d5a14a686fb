/*
 * Each click on the object switches it between normal and enlarged size, animated over about one
 * second. A counter runs from 0 to 1 while growing, using SmoothStart5, and back to 0 while
 * shrinking, using SmoothStop5. Each frame, scale and position are rebuilt from the stored base
 * values.
 */
using UnityEngine;

public class VideoSizer : MonoBehaviour
{
    /// <summary>
    /// A z of 0 leaves the depth scale and the z position unchanged.
    /// </summary>
    private Vector3 m_kScaleVector = new Vector3(1.0f, 1.0f, 0.0f);
    private Vector3 m_kPositionBackup = Vector3.zero;
    [SerializeField]
    private float m_fScaleFactor;
    private bool m_bScaled;
    private float m_fInterpolator;
    private bool m_bInterpolating;
    // Use this for initialization
    void Start ()
    {
        // The base position is saved once, so every frame sets the offset from it rather than
        // adding to the previous one.
        m_kPositionBackup = transform.localPosition;
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_bInterpolating && !m_bScaled)
        {
            m_fInterpolator -= Time.deltaTime;
            if(m_fInterpolator <= 0)
            {
                m_bInterpolating = false;
                m_fInterpolator = 0;
            }
            // With a scale factor of 2 at the end of the counter, the scale is (3, 3, 1) and the
            // position is shifted by (1, 1, 0).
            float fResultLerp = m_fScaleFactor * FloatInterpolator.SmoothStop5(m_fInterpolator);
            transform.localScale = Vector3.one;
            transform.localScale += m_kScaleVector * fResultLerp;
            transform.localPosition = m_kPositionBackup;
            // Moves the object by half the added size along x and y.
            transform.localPosition += m_kScaleVector * fResultLerp * 0.5f;
        }
        if(m_bInterpolating && m_bScaled)
        {
            m_fInterpolator += Time.deltaTime;
            if (m_fInterpolator >= 1.0f)
            {
                m_bInterpolating = false;
                m_fInterpolator = 1.0f;
            }
            float fResultLerp = m_fScaleFactor * FloatInterpolator.SmoothStart5(m_fInterpolator);
            transform.localScale = Vector3.one;
            transform.localScale += m_kScaleVector * fResultLerp;
            transform.localPosition = m_kPositionBackup;
            transform.localPosition += m_kScaleVector * fResultLerp * 0.5f;
        }
    }

    private void OnMouseUp()
    {
        // Say it is halfway through growing, at counter 0.5 with SmoothStart5 giving 0.03125.
        // Shrinking then restarts where SmoothStop5 also gives 0.03125, at about 0.0063.
        m_bScaled = !m_bScaled;
        // The counter moves to where the other curve gives the current size, so nothing snaps.
        m_fInterpolator = m_bScaled ? Mathf.Pow(FloatInterpolator.SmoothStop5(m_fInterpolator), 0.2f) : 1 - Mathf.Pow(1 - FloatInterpolator.SmoothStart5(m_fInterpolator), 0.2f);
        m_bInterpolating = true;
    }
}
