using System;
using UnityEngine;

/// <summary>
/// Empties the scene before each test and serves the content file on a port of this machine.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly CmsServer m_kServer = new CmsServer(CmsServer.DefaultContentFile);
    protected readonly JSONArray m_kEntries = JSON.Parse(System.IO.File.ReadAllText(CmsServer.DefaultContentFile)).AsArray;

    protected SceneTest()
    {
        Engine.Reset();
    }

    // An address where nothing listens.
    protected static string DeadAddress()
    {
        System.Net.Sockets.TcpListener kProbe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        kProbe.Start();
        string kAddress = kProbe.LocalEndpoint.ToString();
        kProbe.Stop();
        return kAddress;
    }

    public void Dispose()
    {
        m_kServer.Dispose();
    }
}
