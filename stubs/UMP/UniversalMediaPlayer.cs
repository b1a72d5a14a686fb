// Stand-in for the Universal Media Player (a video player): it records its path and whether it plays, and decodes nothing.
using System;
using System.Collections;
using UnityEngine;

namespace UMP
{
    public class PlayerManagerEvents
    {
        public event Action<int, int> PlayerPreparedListener;

        internal void Prepared(int p_iWidth, int p_iHeight)
        {
            PlayerPreparedListener?.Invoke(p_iWidth, p_iHeight);
        }
    }

    public class UniversalMediaPlayer : MonoBehaviour
    {
        public GameObject[] RenderingObjects;

        public string Path { get; set; }
        public PlayerManagerEvents EventManager { get; } = new PlayerManagerEvents();
        public bool IsPlaying { get; private set; }

        public void Prepare()
        {
            StartCoroutine(PrepareLater());
        }

        // Nothing is decoded, so the prepared size is zero.
        private IEnumerator PrepareLater()
        {
            yield return null;
            EventManager.Prepared(0, 0);
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
