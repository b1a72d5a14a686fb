/*
 * Drives gaze selection. Each frame it casts a ray from the camera through the screen centre
 * against one layer, highlights the Menu360Item it hits, and activates that item once its gaze
 * timer fills or the OK button is released. The mask alternates between the MainMenu and
 * DetailMenu layers on every activation, so the list and the detail panel take turns being
 * selectable. Menu360 registers itself through Set360Menu and SetActiveLayer when enabled, and
 * every activation passes that menu to the item. Start also sets up Rewired input for player 0 and
 * logs the attached joysticks and their bindings.
 */
using System;
using UnityEngine;
using UnityEngine.XR;
using Rewired;

public class GazeInput : Singleton<GazeInput>
{
    [SerializeField]
    private Menu360 m_kMainMenu;

    /// <summary>
    /// Rewired player 0; Update reads the OK and Back buttons from it.
    /// </summary>
    private Rewired.Player m_kInput = null;

    /// <summary>
    /// Kept across frames so the item can be unhighlighted when the gaze leaves it.
    /// </summary>
    private Menu360Item m_kCurrentHitItem;

    /// <summary>
    /// A bit mask with one layer set, built as 1 shifted by the layer index; a layer at index 8
    /// gives 256.
    /// </summary>
    LayerMask m_kReticleLayer;

    void Start()
    {
        m_kReticleLayer = 1 << LayerMask.NameToLayer("MainMenu");

        m_kInput = ReInput.players.GetPlayer(0);
        // The Default maps are enabled and then loaded for each joystick already attached, so its
        // buttons feed OK and Back.
        m_kInput.controllers.maps.SetMapsEnabled(true, "Default");
        foreach (var controller in m_kInput.controllers.Joysticks)
        {
            m_kInput.controllers.maps.LoadMap(ControllerType.Joystick, controller.id, "Default", "Default", true);
        }
        Debug.Log("Rewired found " + ReInput.controllers.joystickCount + " joysticks attached.");
        // Diagnostic logging only; nothing from here to the end of Start changes the input setup.
        for (int i = 0; i < ReInput.controllers.joystickCount; i++)
        {
            var joystick = ReInput.controllers.Joysticks[i];
            Debug.Log(
                "[" + i + "] Joystick: " + joystick.name +
                "\nHardware Name: " + joystick.hardwareName +
                "\nIs Recognized: " + ((joystick.hardwareTypeGuid != System.Guid.Empty) ? "Yes" : "No") +
                "\nIs Assigned: " + ((ReInput.controllers.IsControllerAssigned(joystick.type, joystick)) ? "Yes" : "No")
                );
        }

        foreach (Rewired.Player playerExtra in ReInput.players.Players)
        {
            Debug.Log("PlayerId = " + playerExtra.id + " is assigned " + playerExtra.controllers.joystickCount + " joysticks.");
            Debug.Log("PlayerId = " + m_kInput.id + " is assigned " + m_kInput.controllers.joystickCount + " joysticks.");

            foreach (Joystick joystick in playerExtra.controllers.Joysticks)
            {
                Debug.Log("Joystick: " + joystick.name + "\n" + "Is Recognized: " + ((joystick.hardwareTypeGuid != System.Guid.Empty) ? "Yes" : "No"));
                // get controller maps
                foreach (ControllerMap controllerMap in playerExtra.controllers.maps.GetMaps(joystick.type, joystick.id))
                {
                    Debug.Log("Controller Map:\nCategory = " + ReInput.mapping.GetMapCategory(controllerMap.categoryId).name + "\n" +
                        "Layout = " + ReInput.mapping.GetJoystickLayout(controllerMap.layoutId).name + "\n" +
                        "enabled = " + controllerMap.enabled.ToString()
                        );
                    foreach (ActionElementMap mapOut in controllerMap.GetElementMaps())
                    {
                        Debug.Log(mapOut.elementIdentifierName);

                        InputAction action = ReInput.mapping.GetAction(mapOut.actionId);
                        if (action != null)
                        {
                            Debug.Log("Action \"" + action.name + "\" is bound to \"" + mapOut.elementIdentifierName + "\"");
                        }
                    }
                }
            }
        }
    }

    public void SetActiveLayer(string kLayerName)
    {
        m_kReticleLayer = 1 << LayerMask.NameToLayer(kLayerName);
    }

    public void Set360Menu(Menu360 k360Menu)
    {
        m_kMainMenu = k360Menu;
    }

    // Update is called once per frame
    void Update()
    {
        Ray kReticleRay;
        if (XRSettings.enabled)
        {
            // In XR the centre of the eye texture is used, since the screen size need not match
            // the rendered eye view.
            kReticleRay = Camera.main.ScreenPointToRay(
                 new Vector3(XRSettings.eyeTextureWidth * 0.5f, XRSettings.eyeTextureHeight * 0.5f));
                
        }
        else
        {
            kReticleRay = Camera.main.ScreenPointToRay(
                new Vector3(Screen.width * 0.5f, Screen.height * 0.5f));
        }
        
        RaycastHit kReticleHit;
        if (Physics.Raycast(kReticleRay, out kReticleHit, float.PositiveInfinity, m_kReticleLayer))
        {
            // The item is looked for on the collider's parent first, then on the collider itself.
            Menu360Item kHitItem = kReticleHit.collider.transform.parent.gameObject.GetComponent<Menu360Item>();
            if (kHitItem == null)
            {
                kHitItem = kReticleHit.collider.GetComponent<Menu360Item>();
            }

            if (kHitItem != null)
            {
                // Moving straight from one item to another resets the old item's fill and
                // position.
                if (m_kCurrentHitItem != null && m_kCurrentHitItem != kHitItem)
                {
                    m_kCurrentHitItem.UnHighlight();
                }
                m_kCurrentHitItem = kHitItem;

                // Highlight returns true only on the frame the gaze time is reached.
                if (m_kCurrentHitItem.Highlight())
                {
                    // A mask equal to DetailMenu switches back to MainMenu; any other mask becomes
                    // DetailMenu.
                    if (m_kReticleLayer == 1 << LayerMask.NameToLayer("DetailMenu"))
                    {
                        m_kReticleLayer = 1 << LayerMask.NameToLayer("MainMenu");
                    }
                    else
                    {
                        m_kReticleLayer = 1 << LayerMask.NameToLayer("DetailMenu");
                    }

                    m_kCurrentHitItem.Activate(m_kMainMenu);
                    // Clearing the item means the next gaze starts again from zero fill.
                    m_kCurrentHitItem = null;
                }
            }
            else
            {
                if (m_kCurrentHitItem != null)
                {
                    m_kCurrentHitItem.UnHighlight();
                }
                m_kCurrentHitItem = null;
            }
        }
        // Gazing into empty space lets the item go as well.
        else if (m_kCurrentHitItem != null)
        {
            m_kCurrentHitItem.UnHighlight();
            m_kCurrentHitItem = null;
        }

        // OK activates the item under the gaze at once, with the same layer switch as a finished
        // gaze.
        if (m_kInput.GetButtonUp("OK"))
        {
            if (m_kCurrentHitItem != null)
            {
                if (m_kReticleLayer == 1 << LayerMask.NameToLayer("DetailMenu"))
                {
                    m_kReticleLayer = 1 << LayerMask.NameToLayer("MainMenu");
                }
                else
                {
                    m_kReticleLayer = 1 << LayerMask.NameToLayer("DetailMenu");
                }

                m_kCurrentHitItem.Activate(m_kMainMenu);
                m_kCurrentHitItem = null;
            }
        }

        if (m_kInput.GetButtonUp("Back"))
        {
            // If the menu was hidden, showing it runs Menu360.OnEnable, which resets the mask to
            // MainMenu and registers the menu again.
            m_kMainMenu.gameObject.SetActive(true);
        }
    }
}
