/*
 * Puts the video screen where the user chose and hands over to MenuHandler to start playback.
 */
using UnityEngine;

public class ScreenPlacementMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject m_kScreen;
    private MenuHandler m_kHandler;


    private void Awake()
    {
        // Needs a MenuHandler on the parent object.
        m_kHandler = transform.parent.GetComponent<MenuHandler>();
    }

    /// <summary>
    /// Copies the world position and rotation of the chosen marker to the screen, hides this menu,
    /// then starts playing.
    /// </summary>
    public void SetScreenPosition(Transform kScreenPosition)
    {
        m_kScreen.transform.position = kScreenPosition.position;
        m_kScreen.transform.rotation = kScreenPosition.rotation;
        gameObject.SetActive(false);
        m_kHandler.startPlaying();
    }
}
