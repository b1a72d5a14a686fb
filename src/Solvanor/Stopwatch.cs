using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Solvanor
{
    /// <summary>
    /// Counts down m_fTime seconds once, driving both fills, the hand and a short button slide
    /// every frame.
    /// </summary>
    public class Stopwatch : MonoBehaviour
    {
        [Tooltip("Time in seconds")]
        [SerializeField]
        float m_fTime;

        [SerializeField]
        Image m_kBlueBackground;

        [SerializeField]
        Image m_kRedBackground;

        [SerializeField]
        Image m_kHand;

        [SerializeField]
        Image m_kButton;

        [SerializeField]
        UnityEvent m_kOnFinishEvent;
        float m_fTimeLeft;
        float m_fButtonTime;
        void Start()
        {
            m_fTimeLeft = m_fTime;
            m_fButtonTime = 1.0f;
        }

        // Update is called once per frame
        void Update()
        {
            // Uses scaled time, so a Time.timeScale of zero pauses the countdown.
            m_fTimeLeft -= Time.deltaTime;

            // Starts at 1 and drains at double rate, so the button slide from 320 to 336 lasts 0.5
            // s.
            m_fButtonTime -= Time.deltaTime * 2;

            // Time left keeps falling below zero, so this stays true on every later frame;
            // clearing the event makes it fire only once.
            if (m_fTimeLeft <= 0)
            {
                // Invoke delegate
                m_kOnFinishEvent?.Invoke();
                // Stop event
                m_kOnFinishEvent = null;
            }
            // Interpolate blue background from full(1.0f) to empty(0.0f) in 'm_fTime' seconds using ease-in easing function
            m_kBlueBackground.fillAmount = FloatInterpolator.RangeMap(m_fTimeLeft, 0f, m_fTime, 0f, 1f, FloatInterpolator.SmoothStart);
            // Interpolate red background from 1/4 full (0.25f) to empty (0.0f) based on 'fTimeLeft' parameter
            m_kRedBackground.fillAmount = FloatInterpolator.RangeMap(Mathf.Min(m_fTimeLeft, m_fTime / 4.0f), 0.0f, m_fTime / 4.0f, 0.0f, 0.25f, FloatInterpolator.SmoothStart);
            // Interpolate hand from 0 degree rotation (0f) to 360 degrees rotation (360f) in 'm_fTime' seconds
            // Note: Unity is left hand Z+ axis by default
            m_kHand.transform.rotation = Quaternion.Euler(0, 0, FloatInterpolator.RangeMap(Mathf.Clamp(m_fTimeLeft, 0f, m_fTime), 0f, m_fTime, 360f, 0f, FloatInterpolator.SmoothStart));
            // Interpolate button Y anchored position from 320f to 336f in half a second
            m_kButton.rectTransform.anchoredPosition = new Vector2(0, FloatInterpolator.RangeMap(Mathf.Clamp(m_fButtonTime, 0f, 1f), 0f, 1f, 336f, 320f, FloatInterpolator.SmoothStart));
        }
    }
}
