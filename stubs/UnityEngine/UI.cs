// Stand-in for the engine's UI components, events and video player; they hold state and draw nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 p_kArg0);
    public delegate void UnityAction<T0, T1, T2>(T0 p_kArg0, T1 p_kArg1, T2 p_kArg2);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_kListeners = new List<UnityAction>();

        public void AddListener(UnityAction p_kCall) { m_kListeners.Add(p_kCall); }
        public void RemoveListener(UnityAction p_kCall) { m_kListeners.Remove(p_kCall); }

        public void Invoke()
        {
            // Only listeners added through AddListener are called here. Unity's UnityEvent also
            // calls the listeners set up in the editor.
            m_kListeners.ToList().ForEach(kCall => kCall());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_kListeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> p_kCall) { m_kListeners.Add(p_kCall); }
        public void RemoveListener(UnityAction<T0> p_kCall) { m_kListeners.Remove(p_kCall); }

        public void Invoke(T0 p_kArg0)
        {
            m_kListeners.ToList().ForEach(kCall => kCall(p_kArg0));
        }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        private readonly List<UnityAction<T0, T1, T2>> m_kListeners = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> p_kCall) { m_kListeners.Add(p_kCall); }
        public void RemoveListener(UnityAction<T0, T1, T2> p_kCall) { m_kListeners.Remove(p_kCall); }

        public void Invoke(T0 p_kArg0, T1 p_kArg1, T2 p_kArg2)
        {
            m_kListeners.ToList().ForEach(kCall => kCall(p_kArg0, p_kArg1, p_kArg2));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [field: SerializeField]
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        /// <summary>
        /// The value is stored as given here, while Unity's Image clamps fillAmount to the range 0
        /// to 1.
        /// </summary>
        [field: SerializeField]
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : Graphic
    {
        [field: SerializeField]
        public Texture texture { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // The host clicks a button through onClick.Invoke().
        [field: SerializeField]
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public delegate char OnValidateInput(string p_kText, int p_iCharIndex, char p_cAddedChar);

        [field: SerializeField]
        public string text { get; set; } = "";

        // Engine.Type sends each typed character through it.
        public OnValidateInput onValidateInput { get; set; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Networking
{
    // The scripts name this namespace but use nothing from it.
    internal static class NetworkingNamespace
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        [field: UnityEngine.SerializeField]
        public string text { get; set; } = "";

        // A plain fixed width a character.
        public float preferredWidth { get { return text.Length * 10f; } }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
