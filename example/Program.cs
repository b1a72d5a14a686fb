/*
 * Runs one chosen scene against a local content server. Main picks a runner by the first argument,
 * starts a CmsServer on the content file, resets the Engine and passes the runner the server's
 * address. Each runner builds its scene through Scenes, calls Engine.StartScene, then drives
 * frames with RunUntil, Gaze and Click and prints what it observes. Work finished on the server's
 * background thread only shows up after frames have passed, so runners wait on a condition rather
 * than a fixed number of frames. Steps within one run depend on earlier ones, such as opening the
 * info panel before gazing at Back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for one scene: starts the content server, builds the scene, plays a
/// user's input frame by frame and prints what the scripts did.
/// </summary>
public static class Program
{
    public static int Main(string[] p_akArgs)
    {
        // With no arguments the scene name is empty, which matches no key, so Main prints the
        // usage line and returns 2.
        string kScene = p_akArgs.Length > 0 ? p_akArgs[0] : "";
        // Without a second argument, the content file is cms/content.json in the executable's
        // folder.
        string kContent = p_akArgs.Length > 1 ? p_akArgs[1] : CmsServer.DefaultContentFile;
        Dictionary<string, Action<string>> kRuns = new Dictionary<string, Action<string>>
        {
            { "menu360", RunMenu360 },
            { "videolist", RunVideoList },
            { "daydream2d", RunDaydream2D },
            { "streams", RunStreams }
        };
        // This check runs before the server is created, so a missing content file only matters
        // when the scene name is valid.
        if (!kRuns.ContainsKey(kScene))
        {
            Console.WriteLine("usage: Example <" + string.Join("|", kRuns.Keys) + "> [content file]");
            return 2;
        }
        // The using block disposes the server when the runner returns or throws, which closes the
        // listener and stops its thread.
        using (CmsServer kServer = new CmsServer(kContent))
        {
            Print("content server on " + kServer.Address + " with " + kContent);
            Engine.Reset();
            kRuns[kScene](kServer.Address);
        }
        return 0;
    }

    public static void Print(string p_kLine)
    {
        Console.WriteLine(">> " + p_kLine);
    }

    /// <summary>
    /// Runs frames until the condition holds, giving background requests time; false after 200 frames.
    /// </summary>
    public static bool RunUntil(Func<bool> p_kCondition, float p_fDeltaTime = 0.1f)
    {
        // The condition is checked before each frame, so nothing runs if it already holds. At most
        // 200 frames of 0.1 s give 20 s of game time. The 10 ms sleeps give up to about 2 s of
        // real time for the server thread to answer.
        for (int i = 0; i < 200 && !p_kCondition(); i++)
        {
            Engine.Frame(p_fDeltaTime);
            Thread.Sleep(10);
        }
        // The condition is checked once more, so a condition that turns true on the 200th frame
        // still returns true.
        return p_kCondition();
    }

    public static void LookAt(Camera p_kCamera, Vector3 p_kTarget)
    {
        // The camera is built at the origin, so it turns toward the target along the offset from
        // its own position.
        p_kCamera.transform.rotation = Quaternion.LookRotation(p_kTarget - p_kCamera.transform.position);
    }

    public static List<Menu360StreamItem> RingItems(Scenes.Menu360Scene p_kScene)
    {
        Transform kMenu = p_kScene.m_kMenu.transform;
        // Children without a Menu360StreamItem are dropped, such as the info panel, the header and
        // the quick items. The result keeps child order.
        return Enumerable.Range(0, kMenu.childCount).Select(i => kMenu.GetChild(i).GetComponent<Menu360StreamItem>()).Where(kItem => kItem != null).ToList();
    }

    // Gazes at the item until the condition holds, then looks at an empty part of the sphere.
    public static bool Gaze(Scenes.Menu360Scene p_kScene, Component p_kItem, Func<bool> p_kCondition)
    {
        // Callers ignore the result; a timeout only shows up in the printed state.
        LookAt(p_kScene.m_kCamera, p_kItem.transform.position);
        bool bDone = RunUntil(p_kCondition);
        // From the origin, (-10, 0, 0) points away from the quick items and the detail items. The
        // frame after it lets the gaze leave the item before the next step.
        LookAt(p_kScene.m_kCamera, new Vector3(-10, 0, 0));
        Engine.Frame(0.1f);
        return bDone;
    }

    // A press in one frame and the release in the next.
    public static void Click(GvrControllerButton p_eButton)
    {
        // The press and release both go to the right-hand device. The two frames after the release
        // let it be seen as up again.
        GvrControllerInput.GetDevice(GvrControllerHand.Right).SetButton(p_eButton, true);
        Engine.Frame(0.02f);
        GvrControllerInput.GetDevice(GvrControllerHand.Right).SetButton(p_eButton, false);
        Engine.Frames(2, 0.02f);
    }

    private static void RunMenu360(string p_kAddress)
    {
        // The inspector stream is the only entry given here, so ring item 0 is that stream and
        // item 1 is the first entry from the server.
        Scenes.Menu360Scene kScene = Scenes.BuildMenu360(p_kAddress, new List<string> { "https://media.example/streams/inspector-stream.mp4" });
        LookAt(kScene.m_kCamera, new Vector3(-10, 0, 0));
        Engine.StartScene();
        // More than one named item means at least one server entry has arrived besides the
        // inspector stream.
        RunUntil(() => RingItems(kScene).Count(kItem => kItem.kVideoName != null) > 1);
        Engine.Frame(0.1f);
        foreach (Menu360StreamItem kItem in RingItems(kScene))
        {
            // The camera sits at the origin, so distance from Vector3.zero is distance from the
            // camera. It is compared against m_fRadius, set to 10 in Scenes.
            Print("ring: " + kItem.kVideoName + " at " + kItem.transform.position + ", " + Vector3.Distance(kItem.transform.position, Vector3.zero).ToString("F1") + " from the camera");
        }

        MenuInfoPanel kPanel = kScene.m_kInfoPanel;
        // The first content entry follows the inspector's stream.
        List<Menu360StreamItem> kItems = RingItems(kScene);
        // The wait ends when the info panel becomes active or after 200 frames, whichever comes
        // first.
        Gaze(kScene, kItems[1], () => kPanel.gameObject.activeSelf);
        Print("gazed at " + kItems[1].kVideoName + ": info panel open " + kPanel.gameObject.activeSelf + ": " + kPanel.m_kVideoTitle.text + " / " + kPanel.m_kVideoAuthor.text + " / " + kPanel.m_kVideoDescription.text);
        Gaze(kScene, kScene.m_kPlayItem, () => kScene.m_kPlayer.IsPlaying);
        Print("gazed at play: player Path " + kScene.m_kPlayer.Path + ", playing " + kScene.m_kPlayer.IsPlaying + ", state " + kScene.m_kManager.GetCurrentState());
        // The panel counts as switched once its title shows the last item's name.
        Gaze(kScene, kItems.Last(), () => kPanel.m_kVideoTitle.text == kItems.Last().kVideoName);
        Gaze(kScene, kScene.m_kBackItem, () => !kPanel.gameObject.activeSelf);
        Print("gazed at " + kItems.Last().kVideoName + ", then back: info panel open " + kPanel.gameObject.activeSelf);

        // Unlike Gaze, this looks at the item for only one frame and then presses the touchpad.
        // That frame plus Click's three 0.02 s frames is about 0.08 s of gaze, which Time.time
        // measures.
        LookAt(kScene.m_kCamera, kItems[2].transform.position);
        float fStart = Time.time;
        Engine.Frame(0.02f);
        Click(GvrControllerButton.TouchPadButton);
        Print("touchpad on " + kItems[2].kVideoName + " after " + (Time.time - fStart).ToString("F2") + " s of gaze: info panel open " + kPanel.gameObject.activeSelf + ": " + kPanel.m_kVideoTitle.text);
        Gaze(kScene, kScene.m_kBackItem, () => !kPanel.gameObject.activeSelf);

        // Hiding the menu first means the App button has an inactive menu to act on.
        kScene.m_kMenu.gameObject.SetActive(false);
        Print("menu hidden: active " + kScene.m_kMenu.gameObject.activeSelf);
        Click(GvrControllerButton.App);
        // Shown again, the menu asks the server again and replaces its entries.
        RunUntil(() => kItems[1] == null);
        Print("App button: menu active " + kScene.m_kMenu.gameObject.activeSelf + ", ring items " + RingItems(kScene).Count);

        // The player is started so the quick-remove step has playback to stop.
        kScene.m_kPlayer.Play();
        Menu360Item[] akQuick = kScene.m_akQuickItems;
        // By index, the quick items are add, back, remove, prepare VR and switch VR, as built in
        // Scenes.
        Gaze(kScene, akQuick[0], () => kScene.m_kManager.GetCurrentState() == MenuStates.Menu2D);
        Print("quick add: state " + kScene.m_kManager.GetCurrentState());
        Gaze(kScene, akQuick[1], () => kScene.m_kManager.GetCurrentState() == MenuStates.MainMenu);
        Print("quick back: state " + kScene.m_kManager.GetCurrentState());
        Gaze(kScene, akQuick[2], () => !kScene.m_kPlayer.IsPlaying);
        // This reads the texture on the player's screen renderer to show what the remove step left
        // on screen.
        Texture kShown = kScene.m_kPlayer.RenderingObjects[0].GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
        Print("quick remove: state " + kScene.m_kManager.GetCurrentState() + ", playing " + kScene.m_kPlayer.IsPlaying + ", screen shows " + kShown);
        // The switch item starts inactive. The prepare item is given it as m_kSwitchButton, so its
        // appearing is the signal.
        Gaze(kScene, akQuick[3], () => akQuick[4].gameObject.activeSelf);
        Print("quick prepare VR: switch item shown " + akQuick[4].gameObject.activeSelf);
        Gaze(kScene, akQuick[4], () => !akQuick[4].gameObject.activeSelf);
        Engine.Frame(0.1f);
        Print("quick switch VR: device " + UnityEngine.XR.XRSettings.loadedDeviceName + ", XR enabled " + UnityEngine.XR.XRSettings.enabled + ", switch item shown " + akQuick[4].gameObject.activeSelf);
    }

    private static string Rows(Scenes.VideoListScene p_kScene)
    {
        Transform kContent = p_kScene.m_kContent;
        // Rows without a StreamVideoUI, such as the demo row and the 2D header clones, are listed
        // by object name instead.
        return string.Join(", ", Enumerable.Range(0, kContent.childCount).Select(i => kContent.GetChild(i))
            .Select(kRow => kRow.GetComponent<StreamVideoUI>() != null ? kRow.GetComponent<StreamVideoUI>().videoName.text : kRow.name));
    }

    public static StreamVideoUI Row(Transform p_kParent, int p_iIndex)
    {
        // This returns null if the child at that index has no StreamVideoUI.
        return p_kParent.GetChild(p_iIndex).GetComponent<StreamVideoUI>();
    }

    private static void RunVideoList(string p_kAddress)
    {
        Scenes.VideoListScene kScene = Scenes.BuildVideoList(p_kAddress, false);
        Engine.StartScene();
        // The demo row is already a child when the scene is built, so one child means nothing has
        // been fetched yet.
        RunUntil(() => kScene.m_kContent.childCount > 1);
        Print("rows: " + Rows(kScene));
        Print("content height " + kScene.m_kContent.sizeDelta.y);
        // If there are no rows, All is true at once and the wait ends immediately.
        RunUntil(() => kScene.m_kContent.GetComponentsInRows().All(kImage => kImage.texture != null));
        foreach (RawImage kImage in kScene.m_kContent.GetComponentsInRows())
        {
            Print("thumbnail " + kImage.texture.name);
        }

        // The first 360 row follows the demo row, the first plane row the header.
        StreamVideoUI kRow = Row(kScene.m_kContent, 1);
        kRow.button.onClick.Invoke();
        RunUntil(() => kScene.m_k360Player.IsPlaying);
        Print("clicked " + kRow.videoName.text + ": 360 player " + kScene.m_k360Player.Path + ", playing " + kScene.m_k360Player.IsPlaying);
        // Instantiate names copies "2D Header(Clone)", so the first plane row is the child right
        // after that header. First throws if no header was created.
        kRow = Row(kScene.m_kContent, Enumerable.Range(0, kScene.m_kContent.childCount).First(i => kScene.m_kContent.GetChild(i).name == "2D Header(Clone)") + 1);
        kRow.button.onClick.Invoke();
        RunUntil(() => kScene.m_k2DPlayer.IsPlaying);
        Print("clicked " + kRow.videoName.text + ": 2D player " + kScene.m_k2DPlayer.Path + ", playing " + kScene.m_k2DPlayer.IsPlaying);
        Click(GvrControllerButton.App);
        Print("App button: MainMenuActive " + kScene.m_kMainMenuAnimator.GetBool("MainMenuActive"));

        // The scene is rebuilt from an Engine reset, so objects from the first build do not mix
        // with the second.
        Engine.Reset();
        kScene = Scenes.BuildVideoList(p_kAddress, true);
        Engine.StartScene();
        RunUntil(() => kScene.m_kContent.childCount > 1);
        // The demo row is compared through Unity's ==, so a destroyed demo row reads as not
        // present.
        Print("with m_bHideDemoVideo: demo row present " + (kScene.m_kDemoVideo != null) + "; rows: " + Rows(kScene) + ", content height " + kScene.m_kContent.sizeDelta.y);
    }

    private static IEnumerable<RawImage> GetComponentsInRows(this Transform p_kContent)
    {
        // This extension on Transform yields each row's thumbnail RawImage and skips children
        // without a StreamVideoUI.
        return Enumerable.Range(0, p_kContent.childCount).Select(i => p_kContent.GetChild(i).GetComponent<StreamVideoUI>()).Where(kRow => kRow != null).Select(kRow => kRow.KProfilePic);
    }

    private static void RunDaydream2D(string p_kAddress)
    {
        Scenes.Daydream2DScene kScene = Scenes.BuildDaydream2D(p_kAddress);
        // The lambda reads the panels again on each call, so each print shows their current state.
        Func<string> kPanels = () => string.Join(", ", kScene.m_akPanels.Select(kPanel => kPanel.name + (kPanel.activeSelf ? " open" : " hidden")));
        Engine.StartScene();
        Engine.Frame(0.1f);
        Print("at start: " + kPanels());
        GameObject k360Panel = kScene.m_akPanels[0];
        GameObject k2DPanel = kScene.m_akPanels[1];
        // Panels 0 and 1 are the 360 and 2D panels, in the order Scenes builds them.
        RunUntil(() => k360Panel.transform.childCount > 0 && k2DPanel.transform.childCount > 0);
        Print("360 panel rows " + k360Panel.transform.childCount + ", 2D panel rows " + k2DPanel.transform.childCount);

        Engine.ReleaseMouse();
        Engine.Frame(0.5f);
        Print("click: " + kPanels());
        // Ten frames of 0.5 s advance game time by 5 s, as the printed label says.
        Engine.Frames(10, 0.5f);
        Print("5 s later: " + kPanels());

        kScene.m_kMenu.Show360Panel();
        Engine.ReleaseMouse();
        Engine.Frame(0.1f);
        Print("Show360Panel, then a click: " + kPanels());
        StreamVideoUI kRow = Row(k360Panel.transform, 0);
        kRow.button.onClick.Invoke();
        RunUntil(() => kScene.m_k360Player.IsPlaying);
        Print("clicked " + kRow.videoName.text + ": " + kPanels() + "; 360 player " + kScene.m_k360Player.Path + ", playing " + kScene.m_k360Player.IsPlaying);

        kScene.m_kMenu.Show2DPanel();
        kRow = Row(k2DPanel.transform, 0);
        kRow.button.onClick.Invoke();
        RunUntil(() => kScene.m_k2DPlayer.IsPlaying);
        Print("Show2DPanel, clicked " + kRow.videoName.text + ": 2D player " + kScene.m_k2DPlayer.Path + ", playing " + kScene.m_k2DPlayer.IsPlaying);

        kScene.m_kMenu.ShowTwitterPanel();
        Print("ShowTwitterPanel: " + kPanels());
        kScene.m_kMenu.CloseTwitterMenu();
        kScene.m_kMenu.ShowYoutubePanel();
        Print("CloseTwitterMenu, ShowYoutubePanel: " + kPanels());
        kScene.m_kMenu.CloseYoutubeMenu();
        Print("CloseYoutubeMenu: " + kPanels());

        // The 2D player is stopped first, so the IsPlaying wait reflects the new clip and not the
        // earlier one.
        kScene.m_k2DPlayer.Stop();
        kScene.m_kMenu.Play2DYTVideo("https://media.example/streams/direct-clip.mp4");
        RunUntil(() => kScene.m_k2DPlayer.IsPlaying);
        Print("Play2DYTVideo: 2D player " + kScene.m_k2DPlayer.Path + ", playing " + kScene.m_k2DPlayer.IsPlaying);
    }

    public static List<Button> StreamButtons(StreamMenu p_kMenu)
    {
        // The buttons sit under the menu's first child (the stream window) and its first child
        // (its content). A child without a Button gives a null entry.
        Transform kContent = p_kMenu.transform.GetChild(0).GetChild(0);
        return Enumerable.Range(0, kContent.childCount).Select(i => kContent.GetChild(i).GetComponent<Button>()).ToList();
    }

    private static string Label(Button p_kButton)
    {
        return p_kButton.GetComponentInChildren<Text>().text;
    }

    private static void RunStreams(string p_kAddress)
    {
        Scenes.StreamsScene kScene = Scenes.BuildStreams();
        Engine.StartScene();
        Engine.Frame(0.1f);
        // The address has the form host:port, so part 0 is the host and part 1 the port.
        string[] akParts = p_kAddress.Split(':');
        foreach (char cTyped in akParts[0].Replace("0.0", "0..0"))
        {
            string kBefore = kScene.m_kAddressField.text;
            Engine.Type(kScene.m_kAddressField, cTyped.ToString());
            // A character counts as refused when the field's text did not change.
            Print("typed '" + cTyped + "': " + kScene.m_kAddressField.text + (kScene.m_kAddressField.text == kBefore ? " (refused)" : ""));
        }
        // The host alone is submitted first to show how the handler treats an address without a
        // port.
        kScene.m_kHandler.GetStreams(kScene.m_kAddressField.text);
        Engine.Frame(0.1f);
        Print("submitted without a port: address menu open " + kScene.m_kAddressField.gameObject.activeSelf);
        Engine.Type(kScene.m_kAddressField, ":" + akParts[1]);
        kScene.m_kHandler.GetStreams(kScene.m_kAddressField.text);
        RunUntil(() => StreamButtons(kScene.m_k360Menu).Count > 0);
        Print("submitted " + kScene.m_kAddressField.text + ": address menu open " + kScene.m_kAddressField.gameObject.activeSelf + "; 360 list: " + string.Join(", ", StreamButtons(kScene.m_k360Menu).Select(Label)));

        // Clicking the first 360 stream is expected to lead to the 2D list, which the next wait
        // watches for.
        StreamButtons(kScene.m_k360Menu)[0].onClick.Invoke();
        RunUntil(() => StreamButtons(kScene.m_k2DMenu).Count > 0);
        Print("clicked the first: 360 player file " + kScene.m_k360Menu.m_kVideoPlayer.m_strFileName + "; 2D list open " + kScene.m_k2DMenu.gameObject.activeSelf);
        StreamButtons(kScene.m_k2DMenu)[0].onClick.Invoke();
        RunUntil(() => kScene.m_kPlacementMenu.gameObject.activeSelf);
        Print("clicked the first: 2D player file " + kScene.m_k2DMenu.m_kVideoPlayer.m_strFileName + "; placement menu open " + kScene.m_kPlacementMenu.gameObject.activeSelf);

        // The anchor is a child of the placement menu, at (3, 1.5, 4) and turned 30° about y.
        kScene.m_kPlacementMenu.SetScreenPosition(kScene.m_kAnchor);
        Print("placed at the anchor: screen at " + kScene.m_kScreen.transform.position + ", 360 player " + kScene.m_k360Menu.m_kVideoPlayer.State + ", 2D player " + kScene.m_k2DMenu.m_kVideoPlayer.State);
    }
}
