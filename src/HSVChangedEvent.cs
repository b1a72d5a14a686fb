/*
 * UnityEvent passing three floats; without [Serializable] it isn't shown in the Inspector.
 */
using UnityEngine.Events;

public class HSVChangedEvent : UnityEvent<float, float, float> { }
