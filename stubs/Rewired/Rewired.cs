// Stand-in for the Rewired input manager: player 0 with the custom controller "CustomController0" and no joysticks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public class Controller
    {
        public int id;
        public string name;
        public string hardwareName;
        public Guid hardwareTypeGuid;
        public ControllerType type;
    }

    public class Joystick : Controller
    {
    }

    public class CustomController : Controller
    {
        private readonly bool[] m_abValues = new bool[16];
        private bool[] m_abCurrent = new bool[16];
        private bool[] m_abPrevious = new bool[16];

        public void SetButtonValue(int p_iIndex, bool p_bValue)
        {
            m_abValues[p_iIndex] = p_bValue;
        }

        // Values set during a frame are read from the next one, as the manager samples them.
        internal void Sample()
        {
            m_abPrevious = m_abCurrent;
            m_abCurrent = (bool[])m_abValues.Clone();
        }

        internal bool Released(int p_iIndex)
        {
            return m_abPrevious[p_iIndex] && !m_abCurrent[p_iIndex];
        }
    }

    public class InputMapCategory
    {
        public string name;
    }

    public class InputLayout
    {
        public string name;
    }

    public class InputAction
    {
        public string name;
    }

    public class ActionElementMap
    {
        public string elementIdentifierName;
        public int actionId;
    }

    public class ControllerMap
    {
        public int categoryId;
        public int layoutId;
        public bool enabled;

        public IEnumerable<ActionElementMap> GetElementMaps()
        {
            return new ActionElementMap[0];
        }
    }

    public class Player
    {
        private readonly Dictionary<string, int> m_kActionButtons = new Dictionary<string, int>();

        public int id;
        public readonly ControllerHelper controllers = new ControllerHelper();

        /// <summary>
        /// The host says which button of the custom controller an action reads.
        /// </summary>
        public void SetActionButton(string p_kAction, int p_iButton)
        {
            m_kActionButtons[p_kAction] = p_iButton;
        }

        public bool GetButtonUp(string p_kAction)
        {
            return m_kActionButtons.TryGetValue(p_kAction, out int iButton) && controllers.CustomControllers.Any(kController => ((CustomController)kController).Released(iButton));
        }

        public class ControllerHelper
        {
            public readonly MapHelper maps = new MapHelper();
            public IList<Joystick> Joysticks { get; } = new List<Joystick>();
            public int joystickCount { get { return Joysticks.Count; } }
            public IList<CustomController> CustomControllers { get; } = new List<CustomController>();
        }

        public class MapHelper
        {
            public void SetMapsEnabled(bool p_bEnabled, string p_kCategory)
            {
            }

            public void LoadMap(ControllerType p_eType, int p_iControllerId, string p_kCategory, string p_kLayout, bool p_bStartEnabled)
            {
            }

            public IEnumerable<ControllerMap> GetMaps(ControllerType p_eType, int p_iControllerId)
            {
                return new ControllerMap[0];
            }
        }
    }

    public static class ReInput
    {
        public static PlayerHelper players { get; private set; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        static ReInput()
        {
            Engine.FrameStarting += () =>
            {
                foreach (CustomController kController in players.Players.SelectMany(kPlayer => kPlayer.controllers.CustomControllers))
                {
                    kController.Sample();
                }
            };
            Engine.Resetting += () => players = new PlayerHelper();
        }

        public class PlayerHelper
        {
            public IList<Player> Players { get; }

            public PlayerHelper()
            {
                Player kPlayer = new Player { id = 0 };
                kPlayer.controllers.CustomControllers.Add(new CustomController { id = 0, name = "CustomController0", type = ControllerType.Custom });
                Players = new List<Player> { kPlayer };
            }

            public Player GetPlayer(int p_iId)
            {
                return Players.FirstOrDefault(kPlayer => kPlayer.id == p_iId);
            }
        }

        public class ControllerHelper
        {
            public IList<Joystick> Joysticks { get; } = new List<Joystick>();
            public int joystickCount { get { return Joysticks.Count; } }

            public bool IsControllerAssigned(ControllerType p_eType, Controller p_kController)
            {
                return false;
            }
        }

        public class MappingHelper
        {
            public InputMapCategory GetMapCategory(int p_iId)
            {
                return new InputMapCategory { name = "Default" };
            }

            public InputLayout GetJoystickLayout(int p_iId)
            {
                return new InputLayout { name = "Default" };
            }

            public InputAction GetAction(int p_iId)
            {
                return null;
            }
        }
    }
}
