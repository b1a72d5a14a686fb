/*
 * Background job that opens a UDP client aimed at m_kIPAdress and m_kUDPPort, then idles in 50 ms
 * sleeps until RequestStop, closing the client on exit. Send transmits raw bytes from the calling
 * thread, but does nothing until the worker has created the client.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class UDPSend : ThreadedJob
{
    public string m_kIPAdress;
    public int m_kUDPPort;
    private UdpClient m_kUDPClientSender;
    private IPEndPoint m_kRemoteEndPoint;


    private volatile bool m_bShouldStop;

    protected override void ThreadFunction()
    {
        // Both fields must be set before Start, and the address must be a literal IP, since
        // IPAddress.Parse does no name lookup.
        m_kRemoteEndPoint = new IPEndPoint(IPAddress.Parse(m_kIPAdress), m_kUDPPort);
        m_kUDPClientSender = new UdpClient();

        while (!m_bShouldStop)
        {
            Thread.Sleep(50);
        }
        m_kUDPClientSender.Close();
    }

    protected override void OnFinished()
    {
        Debug.Log("UDP Receive Finished.");
    }
    public void Send(byte[] aucData)
    {
        if(m_kUDPClientSender != null)
            m_kUDPClientSender.Send(aucData, aucData.Length, m_kRemoteEndPoint);
    }

    public void RequestStop()
    {
        m_bShouldStop = true;
    }

}
