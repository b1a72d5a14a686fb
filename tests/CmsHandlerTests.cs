/*
 * Runs CMSHandler's requests against the CmsServer that SceneTest starts for each test, which
 * serves the file read into m_kEntries. Each test waits with Program.RunUntil until its callback
 * has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CmsHandlerTests : SceneTest
{
    private readonly CMSHandler m_kCms;

    public CmsHandlerTests()
    {
        // The handler is pointed at this test's own server before the scene starts.
        m_kCms = Scenes.Cms(m_kServer.Address);
        Engine.StartScene();
    }

    [Fact]
    public void ContentRequestsHandOverEveryEntryInOrder()
    {
        List<JSONNode> kAnswers = new List<JSONNode>();
        CMSHandler.instance().SendContentRequest(kAnswers.Add, fProgress => { });
        // Each answer is awaited before the next request is sent. kAnswers therefore holds the
        // content answer first and the 2D answer second.
        Assert.True(Program.RunUntil(() => kAnswers.Count == 1));
        CMSHandler.instance().SendContent2dRequest(kAnswers.Add, fProgress => { });
        Assert.True(Program.RunUntil(() => kAnswers.Count == 2));
        foreach (JSONNode kAnswer in kAnswers)
        {
            Assert.Equal(m_kEntries.Count, kAnswer.Count);
            for (int i = 0; i < m_kEntries.Count; i++)
            {
                foreach (string kKey in new[] { "name", "type", "description" })
                {
                    Assert.Equal(m_kEntries[i][kKey].Value, kAnswer[i][kKey].Value);
                }
            }
        }
    }

    [Fact]
    public void UrlRequestAnswersTheNamedEntrysUrl()
    {
        string kUrl = null;
        // Entry 3 is asked for by its name, and the url field of the answer must match the one in
        // the file.
        m_kCms.SendUrlRequest(kContent => kUrl = kContent["url"], fProgress => { }, m_kEntries[3]["name"]);
        Assert.True(Program.RunUntil(() => kUrl != null));
        Assert.Equal(m_kEntries[3]["url"].Value, kUrl);
    }

    [Fact]
    public void AFailedRequestNeverCallsBackAndTheNextOneWorks()
    {
        int iCalls = 0;
        m_kCms.SetIpAddresse(DeadAddress());
        m_kCms.SendContentRequest(kContent => iCalls++, fProgress => { });
        // A condition that is never met makes RunUntil use its whole 0.1 limit, which gives the
        // request to the dead address time to fail.
        Program.RunUntil(() => false, 0.1f);
        Assert.Equal(0, iCalls);
        m_kCms.SetIpAddresse(m_kServer.Address);
        m_kCms.SendContentRequest(kContent => iCalls++, fProgress => { });
        Assert.True(Program.RunUntil(() => iCalls == 1));
    }
}
