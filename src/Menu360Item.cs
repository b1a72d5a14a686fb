/*
 * Base class for every gaze-selectable menu entry. GazeInput calls Highlight on each frame the
 * item is looked at and UnHighlight when the gaze leaves, and calls Activate when Highlight
 * reports that the gaze time was reached. Highlight moves the item toward the camera from a stored
 * rest position and fills the reticle shader's _Fillpercentage over m_fGazeTime seconds.
 * UnHighlight empties the fill and returns the item to its rest position. The kVideoName property
 * keeps the field and the visible label in step.
 */
using UnityEngine;
using TMPro;

public abstract class Menu360Item : MonoBehaviour
{
    public string m_kVideoPath;

    string m_kVideoName;

    [SerializeField]
    private TextMeshPro m_kTextMeshVideoName;

    [SerializeField]
    private float m_fZoomFactor;

    [SerializeField]
    private float m_fGazeTime = 1;

    [SerializeField]
    private Renderer m_kReticleRenderer;

    private float m_fReticleState;

    /// <summary>
    /// A far-off starting value, so the first Highlight records the item's current position as its
    /// rest position.
    /// </summary>
    Vector3 m_kBackup = new Vector3(-10000, -10000, -10000);

    public string kVideoName
    {
        set
        {
            m_kVideoName = value;
            m_kTextMeshVideoName.text = value;
        }
        get
        {
            return m_kVideoName;
        }
    }

    void Awake()
    {
        m_fReticleState = 0;
        m_kReticleRenderer.material.SetFloat("_Fillpercentage", 0f);
    }

    public void UnHighlight()
    {
        m_kReticleRenderer.material.SetFloat("_Fillpercentage", 0f);
        m_fReticleState = 0.0f;
        transform.position = m_kBackup;
    }

    public bool Highlight()
    {
        if (Vector3.Distance(m_kBackup, transform.position) > 20)
        {
            m_kBackup = transform.position;
        }

        Vector3 v3Backup = m_kBackup;
        v3Backup = v3Backup + ((Camera.main.transform.position - v3Backup).normalized * m_fZoomFactor);
        transform.position = v3Backup;

        m_fReticleState += Time.deltaTime;
        m_kReticleRenderer.material.SetFloat("_Fillpercentage", m_fReticleState / m_fGazeTime);

        // With m_fGazeTime at 1, the fill reaches 1 and Highlight returns true after about one
        // second of frames; the fill then restarts from zero.
        if (m_fReticleState >= m_fGazeTime)
        {
            m_fReticleState = 0;
            m_kReticleRenderer.material.SetFloat("_Fillpercentage", m_fReticleState / m_fGazeTime);

            return true;
        }

        return false;
    }

    public abstract void Activate(Menu360 p_kMenuClass);
}
