/*
 * Tests a UDP sender and receiver on the local machine, each started as a ThreadedJob in the
 * constructor. Tests send JSON posts through the sender and poll the receiver's TakeTweet until a
 * parsed Tweet appears. ThreadedJob.Update returns false while the job runs and true once it is
 * done. Dispose asks both jobs to stop and requires the receiver to finish.
 */
using System;
using System.Text;
using System.Threading;
using Xunit;

public class UdpTests : IDisposable
{
    private readonly UDPReceive m_kReceiver = new UDPReceive();
    private readonly UDPSend m_kSender = new UDPSend { m_kIPAdress = "127.0.0.1", m_kUDPPort = 51338 };

    public UdpTests()
    {
        m_kReceiver.Start();
        m_kSender.Start();
    }

    // Sends until the receiver hands on a Tweet, since either side may not be up yet.
    private Tweet SendUntilReceived(params string[] p_akPosts)
    {
        // Up to 100 rounds of sending followed by a 50 ms wait give about 5 s before null is
        // returned. Repeated rounds can queue the same post more than once.
        for (int i = 0; i < 100; i++)
        {
            foreach (string kPost in p_akPosts)
            {
                m_kSender.Send(Encoding.UTF8.GetBytes(kPost));
            }
            Thread.Sleep(50);
            Tweet kTweet = m_kReceiver.TakeTweet();
            if (kTweet != null)
            {
                return kTweet;
            }
        }
        return null;
    }

    /// <summary>
    /// Polls Update up to 100 times, 20 ms apart (about 2 s), then returns its final result.
    /// </summary>
    private static bool Finishes(ThreadedJob p_kJob)
    {
        for (int i = 0; i < 100 && !p_kJob.Update(); i++)
        {
            Thread.Sleep(20);
        }
        return p_kJob.Update();
    }

    [Fact]
    public void APostSentOverUdpComesBackAsATweet()
    {
        Tweet kTweet = SendUntilReceived("{\"id_str\": \"101\", \"text\": \"hello\", \"extended_entities\": {\"media\": [{\"type\": \"photo\", \"media_url\": \"http://media.example/p.jpg\"}]}}");
        Assert.Equal("101", kTweet.m_kID);
        Assert.Equal("hello", kTweet.m_kText);
        Assert.Equal(new[] { "http://media.example/p.jpg" }, kTweet.m_akPhotos);
    }

    [Fact]
    public void ExtendedMediaComeFirstWithTheBestVideoVariantAndTheGif()
    {
        // Media under extended_tweet are used, so the top-level photo is ignored. Of the video
        // variants, the 832000 bitrate one beats 320000, and the variant with no bitrate is not
        // chosen.
        Tweet kTweet = SendUntilReceived("{\"id_str\": \"102\", \"extended_tweet\": {\"extended_entities\": {\"media\": ["
            + "{\"type\": \"video\", \"video_info\": {\"variants\": [{\"bitrate\": 320000, \"url\": \"low\"}, {\"bitrate\": 832000, \"url\": \"high\"}, {\"url\": \"playlist\"}]}},"
            + "{\"type\": \"animated_gif\", \"variants\": [{\"bitrate\": 0, \"url\": \"gif\"}]}]}},"
            + "\"extended_entities\": {\"media\": [{\"type\": \"photo\", \"media_url\": \"top\"}]}}");
        Assert.Equal(new[] { "high" }, kTweet.m_akVideos);
        Assert.Equal(new[] { "gif" }, kTweet.m_akAnimatedGifs);
        Assert.Empty(kTweet.m_akPhotos);
    }

    [Fact]
    public void LoginAndTokensCommandsGiveNoTweet()
    {
        // The Login and Tokens commands produce no Tweet, so the first Tweet taken must be post
        // 103.
        Tweet kTweet = SendUntilReceived("{\"Command\": \"Login\"}", "{\"Command\": \"Tokens\"}", "{\"id_str\": \"103\", \"text\": \"after\"}");
        Assert.Equal("103", kTweet.m_kID);
        Thread.Sleep(100);
        // Any tweets still queued come from repeated sends and must all be 103.
        for (Tweet kNext = m_kReceiver.TakeTweet(); kNext != null; kNext = m_kReceiver.TakeTweet())
        {
            Assert.Equal("103", kNext.m_kID);
        }
    }

    [Fact]
    public void RequestStopEndsTheReceiverAndAbortStopsARunningJob()
    {
        Assert.False(m_kReceiver.Update());
        m_kReceiver.RequestStop();
        Assert.True(Finishes(m_kReceiver));

        // A second sender is aborted while running; after Join, isDone stays false because the job
        // did not end normally.
        UDPSend kSender = new UDPSend { m_kIPAdress = "127.0.0.1", m_kUDPPort = 51338 };
        kSender.Start();
        kSender.Abort();
        kSender.Join();
        Assert.False(kSender.isDone);
    }

    public void Dispose()
    {
        // Both jobs are asked to stop, but only the receiver is required to finish within the
        // polling limit.
        m_kSender.RequestStop();
        m_kReceiver.RequestStop();
        Assert.True(Finishes(m_kReceiver));
    }
}
