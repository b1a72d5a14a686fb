/*
 * Tests each scene by building it through Scenes, starting it with Engine.StartScene and then
 * driving it with simulated frames, gaze and controller clicks. Server answers arrive
 * asynchronously, so tests poll with Program.RunUntil before checking list contents. Expected
 * names, urls and types come from the inherited m_kServer and m_kEntries. Tests that must not
 * depend on a server use DeadAddress, and then the Menu360 ring holds only the inspector streams.
 * Program.Gaze looks at an item and reports whether the given condition became true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : SceneTest
{
    /// <summary>
    /// Inspector streams are named "stream0" to "streamN-1", so a count of 3 gives stream0, stream1
    /// and stream2. The camera is turned towards (-10, 0, 0) before the scene starts, away from the
    /// items, so nothing is gazed at when the first frame runs.
    /// </summary>
    private Scenes.Menu360Scene StartMenu360(string p_kAddress, int p_iInspectorStreams)
    {
        Scenes.Menu360Scene kScene = Scenes.BuildMenu360(p_kAddress, Enumerable.Range(0, p_iInspectorStreams).Select(i => "stream" + i).ToList());
        Program.LookAt(kScene.m_kCamera, new Vector3(-10, 0, 0));
        Engine.StartScene();
        return kScene;
    }

    /// <summary>
    /// Reads the shader's gaze fill value from the item's first child MeshRenderer. It rises while
    /// the item is gazed at and returns to 0 when the gaze leaves.
    /// </summary>
    private static float Fill(Menu360Item p_kItem)
    {
        return p_kItem.GetComponentInChildren<MeshRenderer>().material.GetFloat("_Fillpercentage");
    }

    [Fact]
    public void Menu360ListsTheStreamsOpensTheirPanelAndPlaysTheChosenOne()
    {
        Scenes.Menu360Scene kScene = StartMenu360(m_kServer.Address, 1);
        // The ring holds one item per inspector stream plus one per server entry, and the latter
        // appear only after the server answers.
        Assert.True(Program.RunUntil(() => Program.RingItems(kScene).Count == 1 + m_kEntries.Count));
        Engine.Frame(0.1f);
        List<Menu360StreamItem> kItems = Program.RingItems(kScene);
        // Inspector streams come first, so server entry i sits at ring index i + 1.
        Assert.Equal("stream0", kItems[0].m_kVideoPath);
        for (int i = 0; i < m_kEntries.Count; i++)
        {
            Assert.Equal(m_kEntries[i]["name"].Value, kItems[i + 1].kVideoName);
            // Every server item lies on a circle of radius 10 around the origin, checked to three
            // decimals.
            Assert.Equal(10f, Vector3.Distance(kItems[i + 1].transform.position, Vector3.zero), 3);
        }

        // kItems[2] is the ring item for m_kEntries[1], so the panel must show that entry's name.
        Program.Gaze(kScene, kItems[2], () => kScene.m_kInfoPanel.gameObject.activeSelf);
        Assert.Equal(m_kEntries[1]["name"].Value, kScene.m_kInfoPanel.m_kVideoTitle.text);
        Assert.Equal("demo_author", kScene.m_kInfoPanel.m_kVideoAuthor.text);
        // Gazing at the play item plays the url of the entry whose panel is open and switches the
        // manager to Play360.
        Assert.True(Program.Gaze(kScene, kScene.m_kPlayItem, () => kScene.m_kPlayer.IsPlaying));
        Assert.Equal(m_kEntries[1]["url"].Value, kScene.m_kPlayer.Path);
        Assert.Equal(MenuStates.Play360, kScene.m_kManager.GetCurrentState());

        // The touchpad activates the gazed item at once; the App button brings the menu back.
        Program.LookAt(kScene.m_kCamera, kItems[4].transform.position);
        // One short frame lets the gaze land on kItems[4], the item for m_kEntries[3], without the
        // fill having time to complete.
        Engine.Frame(0.02f);
        Program.Click(GvrControllerButton.TouchPadButton);
        Assert.Equal(m_kEntries[3]["name"].Value, kScene.m_kInfoPanel.m_kVideoTitle.text);
        // The menu is hidden by hand so that the App click visibly brings it back.
        kScene.m_kMenu.gameObject.SetActive(false);
        Program.Click(GvrControllerButton.App);
        Assert.True(kScene.m_kMenu.gameObject.activeSelf);
        // Shown again, the menu asks the server again and replaces its entries instead of adding them.
        Assert.True(Program.RunUntil(() => kItems[1] == null));
        Assert.Equal(1 + m_kEntries.Count, Program.RingItems(kScene).Count);
    }

    [Fact]
    public void QuickItemsChangeTheStateStopThePlayerAndSwitchToCardboard()
    {
        Scenes.Menu360Scene kScene = StartMenu360(DeadAddress(), 1);
        Menu360Item[] akQuick = kScene.m_akQuickItems;
        MenuManager kManager = kScene.m_kManager;
        // The quick items act in this order: 0 goes to Menu2D, 1 to MainMenu, 2 stops the player,
        // 3 reveals item 4, and 4 hides itself and loads cardboard XR.
        Assert.True(Program.Gaze(kScene, akQuick[0], () => kManager.GetCurrentState() == MenuStates.Menu2D));
        Assert.True(Program.Gaze(kScene, akQuick[1], () => kManager.GetCurrentState() == MenuStates.MainMenu));
        // The player is started by hand so that quick item 2 has something to stop.
        kScene.m_kPlayer.Play();
        Assert.True(Program.Gaze(kScene, akQuick[2], () => !kScene.m_kPlayer.IsPlaying));
        Assert.Equal(MenuStates.Video360, kManager.GetCurrentState());
        // Stopping also puts the default texture back on the player's first rendering object.
        Assert.Same(kScene.m_kDefaultTexture, kScene.m_kPlayer.RenderingObjects[0].GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
        Assert.True(Program.Gaze(kScene, akQuick[3], () => akQuick[4].gameObject.activeSelf));
        Assert.True(Program.Gaze(kScene, akQuick[4], () => !akQuick[4].gameObject.activeSelf));
        Assert.Equal("cardboard", UnityEngine.XR.XRSettings.loadedDeviceName);
        Assert.True(UnityEngine.XR.XRSettings.enabled);
    }

    [Fact]
    public void GazeSwitchesLayersAndUnhighlightsTheItemItLeaves()
    {
        Scenes.Menu360Scene kScene = StartMenu360(DeadAddress(), 3);
        Engine.Frame(0.1f);
        List<Menu360StreamItem> kItems = Program.RingItems(kScene);
        Program.LookAt(kScene.m_kCamera, kItems[0].transform.position);
        // Three 0.1 s frames of gaze push the fill above 0.2, which proves the item was
        // highlighted before the gaze moves on.
        Engine.Frames(3, 0.1f);
        Assert.True(Fill(kItems[0]) > 0.2f);
        Program.LookAt(kScene.m_kCamera, kItems[1].transform.position);
        Engine.Frame(0.1f);
        Assert.Equal(0f, Fill(kItems[0]));
        // Gazing into empty space lets the item go too, so the touchpad then activates nothing.
        Program.LookAt(kScene.m_kCamera, new Vector3(-10, 0, 0));
        Engine.Frame(0.1f);
        Assert.Equal(0f, Fill(kItems[1]));
        // With no item under the gaze, the touchpad click must leave the info panel closed.
        Program.Click(GvrControllerButton.TouchPadButton);
        Assert.False(kScene.m_kInfoPanel.gameObject.activeSelf);

        // Once the panel opens only the DetailMenu layer is seen, until the back item closes it.
        Assert.True(Program.Gaze(kScene, kItems[1], () => kScene.m_kInfoPanel.gameObject.activeSelf));
        // While the panel is open, ring items sit on a layer the gaze ignores, so their fill stays
        // at 0.
        Program.LookAt(kScene.m_kCamera, kItems[1].transform.position);
        Engine.Frames(3, 0.1f);
        Assert.Equal(0f, Fill(kItems[1]));
        Assert.True(Program.Gaze(kScene, kScene.m_kBackItem, () => !kScene.m_kInfoPanel.gameObject.activeSelf));
        Program.LookAt(kScene.m_kCamera, kItems[1].transform.position);
        Engine.Frames(3, 0.1f);
        Assert.True(Fill(kItems[1]) > 0.2f);
    }

    [Theory]
    [InlineData(5, 36f)]
    [InlineData(4, 27f)]
    public void RotateCarouselCentresTheArcOnTheView(int p_iCount, float p_fOuterAngle)
    {
        Scenes.Menu360Scene kScene = StartMenu360(DeadAddress(), p_iCount);
        Engine.Frame(0.1f);
        List<Menu360StreamItem> kItems = Program.RingItems(kScene);
        Assert.Equal(10 * Mathf.Sin(-p_fOuterAngle * Mathf.Deg2Rad), kItems[0].transform.position.x, 3);
        Assert.Equal(10 * Mathf.Sin(p_fOuterAngle * Mathf.Deg2Rad), kItems[p_iCount - 1].transform.position.x, 3);
        Assert.Equal(10 * Mathf.Cos(p_fOuterAngle * Mathf.Deg2Rad), kItems[0].transform.position.z, 3);
    }

    [Fact]
    public void VideoListPutsThe360RowsBeforeTheHeaderAndPlaysOnTheRightPlayer()
    {
        // The false flag keeps the demo row. The expected child order is the demo row, every 360
        // entry, the 2D header clone, then every plane entry.
        Scenes.VideoListScene kScene = Scenes.BuildVideoList(m_kServer.Address, false);
        Engine.StartScene();
        RectTransform kContent = kScene.m_kContent;
        Assert.True(Program.RunUntil(() => kContent.childCount == 2 + m_kEntries.Count));
        List<string> kExpected = new List<string> { "Demo Video" };
        kExpected.AddRange(Enumerable.Range(0, m_kEntries.Count).Where(i => m_kEntries[i]["type"] == "360").Select(i => m_kEntries[i]["name"].Value));
        kExpected.Add("2D Header(Clone)");
        kExpected.AddRange(Enumerable.Range(0, m_kEntries.Count).Where(i => m_kEntries[i]["type"] == "plane").Select(i => m_kEntries[i]["name"].Value));
        List<StreamVideoUI> kRows = Enumerable.Range(0, kContent.childCount).Select(i => kContent.GetChild(i).GetComponent<StreamVideoUI>()).ToList();
        // The header has no StreamVideoUI, so its GameObject name is compared in place of a video
        // name.
        Assert.Equal(kExpected, kRows.Select((kRow, i) => kRow != null ? kRow.videoName.text : kContent.GetChild(i).name));
        // The height is 320 plus 220 per entry; with 3 entries it is 980. Without the demo row it
        // is 100 plus 220 per entry, so the demo row adds 220.
        Assert.Equal(320 + 220 * m_kEntries.Count, kContent.sizeDelta.y);
        // Waits until every video row has a thumbnail texture; the header's null entry is skipped.
        Assert.True(Program.RunUntil(() => kRows.All(kRow => kRow == null || kRow.KProfilePic.texture != null)));
        Assert.EndsWith("/thumbnails/alpine.png", kRows[1].KProfilePic.texture.name);

        // Row 1 is the first 360 row, and clicking it must play m_kEntries[0] on the 360 player.
        kRows[1].button.onClick.Invoke();
        Assert.True(Program.RunUntil(() => kScene.m_k360Player.IsPlaying));
        Assert.Equal(m_kEntries[0]["url"].Value, kScene.m_k360Player.Path);
        // The row for m_kEntries[1] is found by name; it is a plane row and plays on the 2D
        // player.
        kRows[kExpected.IndexOf(m_kEntries[1]["name"])].button.onClick.Invoke();
        Assert.True(Program.RunUntil(() => kScene.m_k2DPlayer.IsPlaying));
        Assert.Equal(m_kEntries[1]["url"].Value, kScene.m_k2DPlayer.Path);
        Program.Click(GvrControllerButton.App);
        Assert.True(kScene.m_kMainMenuAnimator.GetBool("MainMenuActive"));
    }

    [Fact]
    public void VideoListDropsTheDemoRowWhenAsked()
    {
        // The true flag drops the demo row, leaving the header plus one row per entry.
        Scenes.VideoListScene kScene = Scenes.BuildVideoList(m_kServer.Address, true);
        Engine.StartScene();
        Assert.True(Program.RunUntil(() => kScene.m_kContent.childCount == 1 + m_kEntries.Count));
        Assert.True(kScene.m_kDemoVideo == null);
        Assert.Equal(100 + 220 * m_kEntries.Count, kScene.m_kContent.sizeDelta.y);
    }

    [Fact]
    public void Daydream2DMenuOpensOnAClickClosesAfterFiveSecondsAndPlaysRows()
    {
        Scenes.Daydream2DScene kScene = Scenes.BuildDaydream2D(m_kServer.Address);
        Engine.StartScene();
        Engine.Frame(0.1f);
        Assert.All(kScene.m_akPanels, kPanel => Assert.False(kPanel.activeSelf));
        // Panels 0 and 1 each fill with three rows from the server; panel 2 is the menu panel.
        Assert.True(Program.RunUntil(() => kScene.m_akPanels[0].transform.childCount == 3 && kScene.m_akPanels[1].transform.childCount == 3));

        GameObject kMenuPanel = kScene.m_akPanels[2];
        Engine.ReleaseMouse();
        // Releasing the mouse opens the menu panel. It is still open at 0.5 + 9 × 0.5 = 5.0 s and
        // closed at 5.5 s.
        Engine.Frame(0.5f);
        Assert.True(kMenuPanel.activeSelf);
        Engine.Frames(9, 0.5f);
        Assert.True(kMenuPanel.activeSelf);
        Engine.Frame(0.5f);
        Assert.False(kMenuPanel.activeSelf);

        // While the 360 panel is shown, a click must not open the menu panel.
        kScene.m_kMenu.Show360Panel();
        Engine.ReleaseMouse();
        Engine.Frame(0.1f);
        Assert.False(kMenuPanel.activeSelf);
        // Row 1 of the 360 panel corresponds to m_kEntries[2]; clicking it hides the panel and
        // plays only on the 360 player.
        Program.Row(kScene.m_akPanels[0].transform, 1).button.onClick.Invoke();
        Assert.False(kScene.m_akPanels[0].activeSelf);
        Assert.True(Program.RunUntil(() => kScene.m_k360Player.IsPlaying));
        Assert.Equal(m_kEntries[2]["url"].Value, kScene.m_k360Player.Path);
        Assert.False(kScene.m_k2DPlayer.IsPlaying);
    }

    [Fact]
    public void StreamMenusLeadFromTheAddressToBothPlayersPlaying()
    {
        Scenes.StreamsScene kScene = Scenes.BuildStreams();
        Engine.StartScene();
        // The field ends up holding the plain address, so the typed extra dots and the x
        // characters are dropped.
        Engine.Type(kScene.m_kAddressField, m_kServer.Address.Replace(".", "..").Replace(":", "x:"));
        Assert.Equal(m_kServer.Address, kScene.m_kAddressField.text);
        kScene.m_kHandler.GetStreams(kScene.m_kAddressField.text);
        Assert.True(Program.RunUntil(() => Program.StreamButtons(kScene.m_k360Menu).Count == m_kEntries.Count));
        // Each stream button is labelled with "Name: " followed by the entry name.
        Assert.Equal("Name: " + m_kEntries[0]["name"].Value, Program.StreamButtons(kScene.m_k360Menu)[0].GetComponentInChildren<UnityEngine.UI.Text>().text);

        Program.StreamButtons(kScene.m_k360Menu)[0].onClick.Invoke();
        // Choosing a 360 stream loads its url and leads on to the 2D menu.
        Assert.True(Program.RunUntil(() => Program.StreamButtons(kScene.m_k2DMenu).Count > 0));
        Assert.Equal(m_kEntries[0]["url"].Value, kScene.m_k360Menu.m_kVideoPlayer.m_strFileName);
        // Choosing the second 2D stream loads m_kEntries[1] and opens the placement menu.
        Program.StreamButtons(kScene.m_k2DMenu)[1].onClick.Invoke();
        Assert.True(Program.RunUntil(() => kScene.m_kPlacementMenu.gameObject.activeSelf));
        Assert.Equal(m_kEntries[1]["url"].Value, kScene.m_k2DMenu.m_kVideoPlayer.m_strFileName);

        // Placing the screen moves it to the anchor, and both players must still be playing
        // afterwards.
        kScene.m_kPlacementMenu.SetScreenPosition(kScene.m_kAnchor);
        Assert.Equal(kScene.m_kAnchor.position.x, kScene.m_kScreen.transform.position.x, 3);
        Assert.Equal(MediaPlayerCtrl.PlayerState.Playing, kScene.m_k360Menu.m_kVideoPlayer.State);
        Assert.Equal(MediaPlayerCtrl.PlayerState.Playing, kScene.m_k2DMenu.m_kVideoPlayer.State);
    }

    [Fact]
    public void GetStreamsReplacesTheOldButtons()
    {
        Scenes.StreamsScene kScene = Scenes.BuildStreams();
        Engine.StartScene();
        kScene.m_k360Menu.gameObject.SetActive(true);
        // The menu is activated first, then fed two lists in turn; only the last list's buttons
        // may remain after the frames pass.
        kScene.m_k360Menu.GetStreams(JSON.Parse("[{\"name\": \"A\"}, {\"name\": \"B\"}]"));
        Engine.Frame(0.1f);
        kScene.m_k360Menu.GetStreams(JSON.Parse("[{\"name\": \"C\"}]"));
        Engine.Frame(0.1f);
        Assert.Equal(new[] { "Name: C" }, Program.StreamButtons(kScene.m_k360Menu).Select(kButton => kButton.GetComponentInChildren<UnityEngine.UI.Text>().text));
    }

    [Theory]
    [InlineData("127.0.0:80")]
    [InlineData("127.0.0.1")]
    public void MenuHandlerRejectsAnAddressWithoutThreeDotsAndAColon(string p_kAddress)
    {
        Scenes.StreamsScene kScene = Scenes.BuildStreams();
        Engine.StartScene();
        kScene.m_kHandler.GetStreams(p_kAddress);
        Assert.True(kScene.m_kAddressField.gameObject.activeSelf);
        Assert.False(kScene.m_k360Menu.gameObject.activeSelf);
    }
}
