using UnityEngine;

/// <summary>
/// Gives the scene's one object of type T through a static instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_kInstance;

    public static T instance
    {
        get
        {
            // Looked up on first use, so it is found even before the object's own Awake has run.
            if (m_kInstance == null)
            {
                m_kInstance = FindObjectOfType<T>();
            }
            return m_kInstance;
        }
    }
}
