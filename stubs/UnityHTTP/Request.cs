// Stand-in for the UnityHTTP client library: real requests through HttpClient on a background thread.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using UnityEngine;

namespace UnityHTTP
{
    public class Response
    {
        public string Text { get; internal set; }
        public int status { get; internal set; }
    }

    public class Request
    {
        private static readonly HttpClient s_kClient = new HttpClient();
        private readonly string m_kMethod;
        private readonly string m_kUri;
        private readonly byte[] m_aucBody;
        private volatile bool m_bDone;

        public Request(string p_kMethod, string p_kUri)
        {
            m_kMethod = p_kMethod.ToUpperInvariant();
            m_kUri = p_kUri;
        }

        public Request(string p_kMethod, string p_kUri, WWWForm p_kForm) : this(p_kMethod, p_kUri)
        {
            m_aucBody = p_kForm.data;
        }

        public bool isDone { get { return m_bDone; } }

        // Null when the request failed.
        public Response response { get; private set; }

        public void Send()
        {
            new Thread(() =>
            {
                try
                {
                    HttpRequestMessage kMessage = new HttpRequestMessage(new HttpMethod(m_kMethod), m_kUri);
                    if (m_aucBody != null)
                    {
                        // The form goes as an url-encoded body, on a GET too.
                        kMessage.Content = new ByteArrayContent(m_aucBody);
                        kMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    HttpResponseMessage kAnswer = s_kClient.SendAsync(kMessage).Result;
                    response = new Response { Text = kAnswer.Content.ReadAsStringAsync().Result, status = (int)kAnswer.StatusCode };
                }
                catch (Exception kException)
                {
                    Debug.Log("Request failed: " + (kException.InnerException ?? kException).Message);
                }
                m_bDone = true;
            }) { IsBackground = true }.Start();
        }
    }
}
