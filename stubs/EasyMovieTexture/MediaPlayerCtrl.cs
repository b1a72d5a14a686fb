// Stand-in for Easy Movie Texture's player (a video player): it records its file and state, and decodes nothing.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum PlayerState
    {
        Idle,
        Loaded,
        Playing
    }

    public string m_strFileName;

    public PlayerState State { get; private set; }

    public void Load(string p_kPath)
    {
        m_strFileName = p_kPath;
        State = PlayerState.Loaded;
    }

    public void Play()
    {
        State = PlayerState.Playing;
    }
}
