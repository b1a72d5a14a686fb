/*
 * Background job that listens for UDP datagrams on port 51338, parses each as JSON and turns
 * tweet-shaped payloads into Tweet objects holding photo, video and animated-GIF URLs. The worker
 * polls every 20 ms until RequestStop sets a volatile flag, then closes the socket. Parsed Tweets
 * go into a queue shared with the main thread under m_kLockObject, and TakeTweet removes them one
 * at a time. Messages whose Command is Login or Tokens are dropped.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class UDPReceive : ThreadedJob {

    private UdpClient m_kUDPClientReader;
    private IPEndPoint m_kSenderEndpoint;
    private byte[] m_aucReadBuffer = new byte[8192];
    private object m_kLockObject = new object();
    private Queue<Tweet> m_kTweets = new Queue<Tweet>();

    private volatile bool m_bShouldStop;

    protected override void ThreadFunction()
    {
        // The socket is created on the worker thread, so it exists only once Start has run
        // ThreadFunction.
        m_kUDPClientReader = new UdpClient(51338);
        m_kSenderEndpoint = new IPEndPoint(IPAddress.Any, 0);
        while (!m_bShouldStop)
        {
            // Checking Available first keeps Receive from blocking, so the stop flag is still
            // checked about every 20 ms.
            if (m_kUDPClientReader.Available > 0)
            {
                // Receive returns a new array sized to the datagram, replacing the initial
                // 8192-byte buffer.
                m_aucReadBuffer = m_kUDPClientReader.Receive(ref m_kSenderEndpoint);
                lock (m_kLockObject)
                {
                    string ReceivedData = Encoding.UTF8.GetString(m_aucReadBuffer);
                    Debug.Log(ReceivedData);
                    JSONNode ReceivedJson = JSON.Parse(ReceivedData);
                    Debug.Log(ReceivedJson);

                    if (ReceivedJson["Command"] != null && ReceivedJson["Command"] == "Login")
                    {
                        // continue skips the sleep at the loop's end, so this sleep keeps the same
                        // pacing.
                        Thread.Sleep(20);
                        continue;
                    }
                    else if (ReceivedJson["Command"] != null && ReceivedJson["Command"] == "Tokens")
                    {
                        Thread.Sleep(20);
                        continue;
                    }

                    Tweet newTweet = new Tweet();
                    newTweet.m_kID = ReceivedJson["id_str"];
                    newTweet.m_kText = ReceivedJson["text"];
                    JSONNode mediaPath;
                    // mediaPath is only indexed when the count is above zero, so a tweet without
                    // media adds no URLs.
                    int iMediaCount = getNumberOfMediaFiles(ReceivedJson, out mediaPath);
                    for (int n = 0; n < iMediaCount; n++)
                    {
                        if(mediaPath[n]["type"].Equals("photo"))
                        { 
                            newTweet.m_akPhotos.Add(mediaPath[n]["media_url"]);
                        }
                        else if(mediaPath[n]["type"].Equals("video"))
                        {
                            // Picks the variant with the highest bitrate; with bitrates 0, 832000
                            // and 2176000 the index o ends at 2, and with no bitrate above 0 it
                            // stays at the first variant.
                            int iVarMediaCount = mediaPath[n]["video_info"]["variants"].Count;
                            int iMaxBitrate = 0;
                            int o = 0;
                            for (int p = 0; p < iVarMediaCount; p++)
                            {
                                if (mediaPath[n]["video_info"]["variants"][p]["bitrate"].AsInt > iMaxBitrate)
                                {
                                    iMaxBitrate = mediaPath[n]["video_info"]["variants"][p]["bitrate"].AsInt;
                                    o = p;
                                }
                            }
                            newTweet.m_akVideos.Add(mediaPath[n]["video_info"]["variants"][o]["url"]);
                        }
                        else
                        {
                            // Any other media type reads its variants directly under the media
                            // entry, not under video_info, using the same highest-bitrate choice.
                            int iVarMediaCount = mediaPath[n]["variants"].Count;
                            int iMaxBitrate = 0;
                            int o = 0;
                            for (int p = 0; p < iVarMediaCount; p++)
                            {
                                if (mediaPath[n]["variants"][p]["bitrate"].AsInt > iMaxBitrate)
                                {
                                    iMaxBitrate = mediaPath[n]["variants"][p]["bitrate"].AsInt;
                                    o = p;
                                }
                            }
                            newTweet.m_akAnimatedGifs.Add(mediaPath[n]["variants"][o]["url"]);
                        }
                    }
                    // Still under the lock, so TakeTweet never sees the queue mid-update.
                    m_kTweets.Enqueue(newTweet);
                }

            }
            Thread.Sleep(20);
        }
        m_kUDPClientReader.Close();
    }
    protected override void OnFinished()
    {
        Debug.Log("UDP Receive Finished.");
    }

    protected int getNumberOfMediaFiles(JSONNode kTheJson, out JSONNode kMediaPath)
    {
        // Media under extended_tweet take priority over top-level extended_entities; when neither
        // has any, kMediaPath is the whole message and 0 is returned, so the caller's loop does
        // nothing.
        int iMediaCount = kTheJson["extended_tweet"]["extended_entities"]["media"].Count;
        if (iMediaCount > 0)
        {
            kMediaPath = kTheJson["extended_tweet"]["extended_entities"]["media"];
            return iMediaCount;
        }
        
        iMediaCount = kTheJson["extended_entities"]["media"].Count;
        if (iMediaCount > 0)
        {
            kMediaPath = kTheJson["extended_entities"]["media"];
            return iMediaCount;
        }
        kMediaPath = kTheJson;
        return 0;
    }

    /// <summary>
    /// Takes the oldest received Tweet, or null when none is waiting.
    /// </summary>
    public Tweet TakeTweet()
    {
        lock (m_kLockObject)
        {
            return m_kTweets.Count > 0 ? m_kTweets.Dequeue() : null;
        }
    }

    public void RequestStop()
    {
        // The worker sees this at its next loop check, after any message it is processing and its
        // 20 ms sleep.
        m_bShouldStop = true;
    }
}
