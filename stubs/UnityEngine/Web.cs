// Stand-in for the engine's WWW download and WWWForm: real downloads, no image decoding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_kClient = new HttpClient();
        private readonly string m_kUrl;
        private volatile bool m_bDone;

        // Downloads an http or file URL on a background thread.
        public WWW(string p_kUrl)
        {
            m_kUrl = p_kUrl;
            new Thread(() =>
            {
                try
                {
                    bytes = m_kUrl.StartsWith("file://") ? File.ReadAllBytes(new Uri(m_kUrl).LocalPath) : s_kClient.GetByteArrayAsync(m_kUrl).Result;
                }
                catch (Exception kException)
                {
                    error = (kException.InnerException ?? kException).Message;
                }
                m_bDone = true;
            }) { IsBackground = true }.Start();
        }

        public bool isDone { get { return m_bDone; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        // A texture named after its URL; the image itself is not decoded.
        public Texture2D texture
        {
            // The texture has zero width and height here, where Unity gives the size of the
            // decoded image.
            get { return bytes == null ? null : new Texture2D(0, 0) { name = m_kUrl }; }
        }

        public override bool keepWaiting { get { return !m_bDone; } }
    }

    public class WWWForm
    {
        private readonly List<string> m_kFields = new List<string>();

        public void AddField(string p_kName, string p_kValue)
        {
            m_kFields.Add(Uri.EscapeDataString(p_kName) + "=" + Uri.EscapeDataString(p_kValue));
        }

        // The fields url-encoded.
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_kFields)); }
        }
    }
}
