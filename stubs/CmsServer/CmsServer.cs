// Replacement for the content server (CMS): serves a content file's entries over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class CmsServer : IDisposable
{
    private readonly JArray         m_kEntries;
    private readonly string         m_kThumbnailFolder;
    private readonly HttpListener   m_kListener;
    private readonly Thread         m_kThread;
    private readonly int            m_iPort;
    private volatile bool           m_bRunning = true;

    public CmsServer(string p_kContentFile, int p_iPort = 0)
    {
        string kFolder = Path.GetDirectoryName(Path.GetFullPath(p_kContentFile));
        m_kEntries = JArray.Parse(File.ReadAllText(p_kContentFile, Encoding.UTF8));
        m_kThumbnailFolder = Path.Combine(kFolder, "thumbnails");
        m_iPort = p_iPort != 0 ? p_iPort : FreePort();

        m_kListener = new HttpListener();
        m_kListener.Prefixes.Add("http://127.0.0.1:" + m_iPort + "/");
        m_kListener.Start();

        m_kThread = new Thread(Serve) { IsBackground = true, Name = "CmsServer" };
        m_kThread.Start();
    }

    public int Port { get { return m_iPort; } }
    public string Address { get { return "127.0.0.1:" + m_iPort; } }
    public static string DefaultContentFile { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cms", "content.json"); } }

    public void Dispose()
    {
        m_bRunning = false;
        m_kListener.Close();
        m_kThread.Join(2000);
    }

    private static int FreePort()
    {
        TcpListener kProbe = new TcpListener(IPAddress.Loopback, 0);
        kProbe.Start();
        int iPort = ((IPEndPoint)kProbe.LocalEndpoint).Port;
        kProbe.Stop();
        return iPort;
    }

    private void Serve()
    {
        while (m_bRunning)
        {
            HttpListenerContext kContext;
            try
            {
                kContext = m_kListener.GetContext();
            }
            catch (Exception)
            {
                // The listener throws once it is closed by Dispose.
                return;
            }

            try
            {
                Answer(kContext);
            }
            catch (Exception kError)
            {
                Console.WriteLine("CmsServer: " + kError.Message);
            }
            finally
            {
                kContext.Response.Close();
            }
        }
    }

    private void Answer(HttpListenerContext p_kContext)
    {
        HttpListenerRequest kRequest = p_kContext.Request;
        HttpListenerResponse kResponse = p_kContext.Response;
        string kPath = kRequest.Url.AbsolutePath;

        if (kPath == "/getContentList")
        {
            JArray kList = (JArray)m_kEntries.DeepClone();
            foreach (JToken kEntry in kList)
            {
                kEntry["thumbnail"] = "http://" + Address + "/" + ((string)kEntry["thumbnail"]).TrimStart('/');
            }
            WriteJson(kResponse, 200, kList.ToString());
        }
        else if (kPath == "/getStreamURL")
        {
            string kBody;
            using (StreamReader kReader = new StreamReader(kRequest.InputStream, kRequest.ContentEncoding ?? Encoding.UTF8))
            {
                kBody = kReader.ReadToEnd();
            }
            string kName = FormValue(kBody, "name");
            JToken kMatch = m_kEntries.FirstOrDefault(kEntry => (string)kEntry["name"] == kName);
            if (kMatch == null)
            {
                WriteJson(kResponse, 404, "{\"error\": \"unknown stream\"}");
                return;
            }
            WriteJson(kResponse, 200, new JObject { ["url"] = kMatch["url"] }.ToString());
        }
        else if (kPath.StartsWith("/thumbnails/"))
        {
            string kFile = Path.GetFileName(Uri.UnescapeDataString(kPath.Substring("/thumbnails/".Length)));
            string kFullPath = Path.Combine(m_kThumbnailFolder, kFile);
            if (kFile.Length == 0 || !File.Exists(kFullPath))
            {
                WriteJson(kResponse, 404, "{\"error\": \"unknown thumbnail\"}");
                return;
            }
            byte[] kBytes = File.ReadAllBytes(kFullPath);
            kResponse.ContentType = "image/png";
            kResponse.ContentLength64 = kBytes.Length;
            kResponse.OutputStream.Write(kBytes, 0, kBytes.Length);
        }
        else
        {
            WriteJson(kResponse, 404, "{\"error\": \"not found\"}");
        }
    }

    private static string FormValue(string p_kBody, string p_kKey)
    {
        foreach (string kPair in p_kBody.Split('&'))
        {
            string[] kParts = kPair.Replace('+', ' ').Split(new[] { '=' }, 2);
            if (Uri.UnescapeDataString(kParts[0]) == p_kKey)
            {
                return kParts.Length > 1 ? Uri.UnescapeDataString(kParts[1]) : "";
            }
        }
        return null;
    }

    private static void WriteJson(HttpListenerResponse p_kResponse, int p_iStatus, string p_kJson)
    {
        byte[] kBytes = Encoding.UTF8.GetBytes(p_kJson);
        p_kResponse.StatusCode = p_iStatus;
        p_kResponse.ContentType = "application/json; charset=utf-8";
        p_kResponse.ContentLength64 = kBytes.Length;
        p_kResponse.OutputStream.Write(kBytes, 0, kBytes.Length);
    }
}
