using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Must be attached to the Player Controller for the player.
/// This script must run after Rewired's duplicate manager script
/// because it will try to delete this object's Controller if it
/// it gets assigned to another player after hotplugging.
/// </summary>
public class RewiredCustomController : MonoBehaviour
{
    [SerializeField]
    private int m_nPlayerId; // The Rewired player ID
    private Rewired.CustomController m_kRewiredController;
    private GvrControllerInputDevice m_kGVRInput;

    public void Awake()
    {
        m_kRewiredController = getController();
        if(m_kRewiredController == null)
        {
            Debug.LogErrorFormat("No (CustomController) attached to player '{0}'!", m_nPlayerId);
        }
        // The right-hand device may not exist yet, so Update retries every frame until it does.
        m_kGVRInput = GvrControllerInput.GetDevice(GvrControllerHand.Right);
       
    }

    private Rewired.CustomController getController()
    {
        // Picks the player's custom controller by the name "CustomController0"; the first match
        // wins and null is returned when there is none.
        IList<Rewired.CustomController> controllers = Rewired.ReInput.players.GetPlayer(m_nPlayerId).controllers.CustomControllers;
        Debug.Log("Custom Controller:");
        for (int i = 0; i < controllers.Count; i++)
        {
            Debug.Log(controllers[i].name);
            if (controllers[i].name == "CustomController0")
            {
                return controllers[i];
            }
        }
        return null;
    }

    public void Update()
    {
        if(m_kGVRInput == null)
        {
            m_kGVRInput = GvrControllerInput.GetDevice(GvrControllerHand.Right);
            if(m_kGVRInput == null)
            {
                return;
            }
        }

        
        // Releases are written before presses, so if both report in one frame the button ends
        // pressed.
        if (m_kGVRInput.GetButtonUp(GvrControllerButton.TouchPadButton))
        {
            // The touchpad click maps to custom button 0 and the App button to button 1.
            m_kRewiredController.SetButtonValue(0, false);
        }
        if (m_kGVRInput.GetButtonUp(GvrControllerButton.App))
        {
            m_kRewiredController.SetButtonValue(1, false);
        }
        if (m_kGVRInput.GetButtonDown(GvrControllerButton.TouchPadButton))
        {
            m_kRewiredController.SetButtonValue(0, true);
        }
        if (m_kGVRInput.GetButtonDown(GvrControllerButton.App))
        {
            m_kRewiredController.SetButtonValue(1, true);
        }
        // runtime support
        if (Input.GetButtonUp("Fire1")) Debug.Log("Fire1");
        // These checks only log; they do not feed the Rewired controller.
        if (Input.GetButtonUp("Fire2")) Debug.Log("Fire2");
        if (Input.GetButtonUp("Fire3")) Debug.Log("Fire3");
        if (Input.GetButtonUp("Jump")) Debug.Log("Jump");   
    }
}
