/*
 * Exercises single components, each test on an engine reset by the constructor. A test builds
 * objects with Make or Scenes and fills private fields by name with Engine.Set. It then starts the
 * scene with Engine.StartScene, advances time with Engine.Frame or Engine.Frames, and checks what
 * the components leave behind. Input is faked through Engine's mouse, gyroscope and typing helpers
 * and through the static Gvr pointer, raycast and intent fields, which are set before the frames
 * that read them.
 */
using System;
using System.Threading;
using Solvanor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

public class ComponentTests
{
    public ComponentTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test. The
        // ToggleVR test also resets once more halfway through.
        Engine.Reset();
    }

    /// <summary>
    /// Puts T first in the list of types and the extra types after it in their given order, builds
    /// one object with all of them and returns its T. For example, Make&lt;Image&gt;("Button",
    /// typeof(RectTransform)) asks for Image and then RectTransform.
    /// </summary>
    private static T Make<T>(string p_kName, params Type[] p_akOthers) where T : Component
    {
        Type[] akTypes = new Type[p_akOthers.Length + 1];
        akTypes[0] = typeof(T);
        p_akOthers.CopyTo(akTypes, 1);
        return Scenes.Make(p_kName, null, akTypes).GetComponent<T>();
    }

    /// <summary>
    /// Passes when the two points are less than 0.001 apart, so small float drift from rotations
    /// and easing does not fail a test. The message shows both values.
    /// </summary>
    private static void AssertNear(Vector3 p_kExpected, Vector3 p_kActual)
    {
        Assert.True(Vector3.Distance(p_kExpected, p_kActual) < 1e-3f, "expected " + p_kExpected + ", got " + p_kActual);
    }

    [Fact]
    public void StopwatchDrainsTheFillsTurnsTheHandSlidesTheButtonAndFinishesOnce()
    {
        Stopwatch kWatch = Make<Stopwatch>("Stopwatch");
        Image kBlue = Make<Image>("Blue");
        Image kRed = Make<Image>("Red");
        Image kHand = Make<Image>("Hand");
        Image kButton = Make<Image>("Button", typeof(RectTransform));
        int iFinished = 0;
        UnityEvent kOnFinish = new UnityEvent();
        kOnFinish.AddListener(() => iFinished++);
        // Every field is set before StartScene, so the stopwatch starts with its 2 seconds and all
        // of its parts in place.
        Engine.Set(kWatch, "m_fTime", 2f);
        Engine.Set(kWatch, "m_kBlueBackground", kBlue);
        Engine.Set(kWatch, "m_kRedBackground", kRed);
        Engine.Set(kWatch, "m_kHand", kHand);
        Engine.Set(kWatch, "m_kButton", kButton);
        Engine.Set(kWatch, "m_kOnFinishEvent", kOnFinish);
        Engine.StartScene();

        Engine.Frame(0.25f);
        // Blue shows the share of time left: after 0.25 of 2 seconds, 1 - 0.25/2 = 0.875.
        Assert.Equal(0.875f, kBlue.fillAmount, 4);
        Assert.Equal(328f, kButton.rectTransform.anchoredPosition.y, 3);
        Engine.Frame(0.25f);
        Assert.Equal(336f, kButton.rectTransform.anchoredPosition.y, 3);
        // The hand turns with the time used: 0.5 of 2 seconds is a quarter, or 90 degrees. The
        // button has reached 336 and stays there.
        Assert.Equal(90f, kHand.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(0.25f, kRed.fillAmount, 4);
        // The last quarter starts with half a second left.
        Engine.Frames(4, 0.25f);
        Assert.Equal(0.25f, kBlue.fillAmount, 4);
        Assert.Equal(0.25f, kRed.fillAmount, 4);
        Assert.Equal(270f, kHand.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(336f, kButton.rectTransform.anchoredPosition.y, 3);
        Engine.Frame(0.25f);
        // With 0.25 seconds left, red shows 0.25/2 = 0.125, and the finish event has not fired
        // yet.
        Assert.Equal(0.125f, kRed.fillAmount, 4);
        Assert.Equal(0, iFinished);
        Engine.Frame(0.25f);
        Assert.Equal(0f, kBlue.fillAmount, 4);
        Assert.Equal(0f, kRed.fillAmount, 4);
        Engine.Frames(2, 0.25f);
        // Two frames past the end still give a count of one, so the event fires once rather than
        // on every later frame.
        Assert.Equal(1, iFinished);
    }

    [Fact]
    public void VideoSizerGrowsOverASecondOnAClickAndShrinksBackOnTheNext()
    {
        Scenes.MainCamera();
        VideoSizer kSizer = Make<VideoSizer>("Screen", typeof(BoxCollider));
        kSizer.transform.position = new Vector3(0, 0, 5);
        // The factor 2 is what growing adds to the starting scale of 1.
        Engine.Set(kSizer, "m_fScaleFactor", 2f);
        Engine.StartScene();
        Engine.MousePosition = new Vector3(960, 540, 0);

        // The release with the mouse held here counts as the first click. The second click, at the
        // same place, undoes it.
        Engine.ReleaseMouse();
        Engine.Frames(2, 0.25f);
        // SmoothStart5 of one half adds a 32nd of the factor.
        Assert.Equal(1 + 2 / 32f, kSizer.transform.localScale.x, 4);
        Engine.Frames(2, 0.25f);
        // After the full second, the scale on x and y is 1 + 2 = 3 with z kept at 1, and the local
        // position has moved one unit on x and on y.
        AssertNear(new Vector3(3, 3, 1), kSizer.transform.localScale);
        AssertNear(new Vector3(1, 1, 5), kSizer.transform.localPosition);

        Engine.ReleaseMouse();
        Engine.Frames(2, 0.25f);
        // Shrinking eases back from the grown state along the same curve. Half a second takes 2/32
        // off the scale and 1/32 off the position, half as much, because the position moves one
        // unit for every two of scale.
        AssertNear(new Vector3(3 - 2 / 32f, 3 - 2 / 32f, 1), kSizer.transform.localScale);
        AssertNear(new Vector3(1 - 1 / 32f, 1 - 1 / 32f, 5), kSizer.transform.localPosition);
        Engine.Frames(2, 0.25f);
        AssertNear(Vector3.one, kSizer.transform.localScale);
        AssertNear(new Vector3(0, 0, 5), kSizer.transform.localPosition);
    }

    [Fact]
    public void FacePlayerFacesAwayAndMovesAlongThePointerWithin150To500()
    {
        Scenes.MainCamera();
        FacePlayer kFace = Make<FacePlayer>("Panel");
        kFace.transform.position = new Vector3(200, 0, 0);
        // m_fMoveSpeed is a public field and is set directly, while private fields go through
        // Engine.Set.
        kFace.m_fMoveSpeed = 100;
        GameObject kPointer = Scenes.Make("Pointer", null);
        // The pointer keeps its default pose, and the touch sits at the centre (0.5, 0.5).
        GvrPointerInputModule.Pointer = new GvrBasePointer { PointerTransform = kPointer.transform, TouchPos = new Vector2(0.5f, 0.5f) };
        GvrPointerInputModule.CurrentRaycastResult = new RaycastResult { gameObject = kPointer };
        Engine.StartScene();

        // The ray hits the pointer object rather than the panel, so DoMove leaves the panel where
        // it is. The panel still turns so that its forward points along +x, the same way as its
        // position.
        kFace.DoMove();
        Engine.Frame();
        AssertNear(new Vector3(200, 0, 0), kFace.transform.position);
        AssertNear(Vector3.right, kFace.transform.forward);

        GvrPointerInputModule.CurrentRaycastResult = new RaycastResult { gameObject = kFace.gameObject };
        kFace.DoMove();
        Engine.Frame();
        // Once the ray is on the panel, the panel moves onto the pointer's forward line and keeps
        // its distance of 200, giving (0, 0, 200).
        AssertNear(new Vector3(0, 0, 200), kFace.transform.position);
        GvrPointerInputModule.Pointer.TouchPos = new Vector2(0.5f, 0.9f);
        Engine.Frames(2);
        // A touch near the top, at 0.9, pulls the panel in until it stops at 150.
        AssertNear(new Vector3(0, 0, 150), kFace.transform.position);
        GvrPointerInputModule.Pointer.TouchPos = new Vector2(0.5f, 0.1f);
        Engine.Frames(5);
        // A touch near the bottom, at 0.1, pushes the panel out until it stops at the limit of
        // 500.
        AssertNear(new Vector3(0, 0, 500), kFace.transform.position);

        kFace.StopMove();
        // After StopMove, turning the pointer a quarter must leave the panel where it is.
        kPointer.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Frame();
        AssertNear(new Vector3(0, 0, 500), kFace.transform.position);
    }

    [Fact]
    public void LockY2CameraKeepsItsYawAndTakesTheCameraPitch()
    {
        Scenes.MainCamera().transform.rotation = Quaternion.Euler(20, 100, 0);
        LockY2Camera kLock = Make<LockY2Camera>("Locked");
        kLock.transform.rotation = Quaternion.Euler(0, 30, 0);
        Engine.StartScene();
        Engine.Frame();
        // The pitch of 20 comes from the camera, while the yaw stays at the object's own 30 rather
        // than the camera's 100.
        Assert.Equal(20f, kLock.transform.rotation.eulerAngles.x, 2);
        Assert.Equal(30f, kLock.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void RotateTurnsAtItsSpeedWhateverTheFrameTime()
    {
        Rotate kRotate = Make<Rotate>("Spinner");
        kRotate.rotationSpeed = 90;
        Engine.StartScene();
        Engine.Frame(0.25f);
        Engine.Frame(0.75f);
        // A 0.25 s frame gives 22.5 degrees and a 0.75 s frame gives 67.5, 90 in all, so the turn
        // is scaled by each frame's time.
        Assert.Equal(90f, kRotate.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void XRMobileGyroscopeTurnsTheCameraAndEnablesTheGyroscopeOnlyOutsideDaydream()
    {
        Camera kCamera = Scenes.MainCamera();
        kCamera.gameObject.AddComponent<XRMobileGyroscope>();
        Engine.StartScene();
        // The phone upright, turned a quarter to the left.
        Engine.GyroAttitude = Quaternion.Euler(0, 0, 90) * Quaternion.Euler(90, 0, 0);
        Engine.Frame();
        Assert.True(Input.gyro.enabled);
        // Outside Daydream the gyroscope is turned on, and the quarter turn to the left makes the
        // camera look along -x.
        AssertNear(new Vector3(-1, 0, 0), kCamera.transform.forward);

        XRSettings.LoadDeviceByName("daydream");
        Engine.GyroAttitude = Quaternion.Euler(90, 0, 0);
        // Under Daydream the gyroscope is off, and the camera keeps its old forward even though
        // the new attitude is upright with no turn.
        Engine.Frame();
        Assert.False(Input.gyro.enabled);
        AssertNear(new Vector3(-1, 0, 0), kCamera.transform.forward);

        XRSettings.LoadDeviceByName("cardboard");
        Engine.Frame();
        Assert.True(Input.gyro.enabled);
        // Outside Daydream again, that same upright attitude now turns the camera to look along
        // +z.
        AssertNear(Vector3.forward, kCamera.transform.forward);
    }

    [Fact]
    public void ToggleVRLoadsScene0AndDaydreamFromVrAndScene1Otherwise()
    {
        // The active scene starts at 1, so the switch to 0 shows in the first half.
        SceneManager.LoadScene(1);
        GvrIntent.LaunchedFromVr = true;
        Make<ToggleVR>("ToggleVR");
        Engine.StartScene();
        // Two frames are needed, because a device asked for in one frame only appears in
        // loadedDeviceName from the next.
        Engine.Frames(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Daydream", XRSettings.loadedDeviceName);
        Assert.True(XRSettings.enabled);

        Engine.Reset();
        // The second half starts again from a reset engine. Without a launch from VR, no device is
        // loaded and scene 1 is the active one.
        GvrIntent.LaunchedFromVr = false;
        Make<ToggleVR>("ToggleVR");
        Engine.StartScene();
        Engine.Frames(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("", XRSettings.loadedDeviceName);
    }

    [Fact]
    public void RewiredCustomControllerPassesTouchpadAndAppToButtons0And1()
    {
        Rewired.Player kPlayer = Rewired.ReInput.players.GetPlayer(0);
        // Player 0's OK and Back actions are bound to buttons 0 and 1 before the controller
        // component is made.
        kPlayer.SetActionButton("OK", 0);
        kPlayer.SetActionButton("Back", 1);
        Make<RewiredCustomController>("Player");
        Engine.StartScene();

        // A press, the release in the next frame, and one frame more.
        Program.Click(GvrControllerButton.TouchPadButton);
        Assert.True(kPlayer.GetButtonUp("OK"));
        Assert.False(kPlayer.GetButtonUp("Back"));
        Program.Click(GvrControllerButton.App);
        Assert.True(kPlayer.GetButtonUp("Back"));
        // OK is no longer reported after the App click, so the touchpad's release does not carry
        // over into the next click.
        Assert.False(kPlayer.GetButtonUp("OK"));
    }

    [Fact]
    public void EventProcessorRunsQueuedActionsInTheNextUpdateOnTheMainThread()
    {
        // Instance throws while no processor exists. xUnit's Assert.Throws<Exception> passes only
        // for exactly System.Exception, not for a subclass.
        Assert.Throws<Exception>(() => EventProcessor.Instance());
        Make<EventProcessor>("EventProcessor");
        Engine.StartScene();
        int iRanOn = 0;
        Thread kWorker = new Thread(() => EventProcessor.Instance().QueueEvent(() => iRanOn = Thread.CurrentThread.ManagedThreadId));
        kWorker.Start();
        kWorker.Join();
        // The action was queued from another thread, but nothing runs it before the next frame, so
        // iRanOn is still 0.
        Assert.Equal(0, iRanOn);
        Engine.Frame();
        // Run during that frame, the action records the test's own thread id.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, iRanOn);
        // A second processor never registers, so destroying it leaves the first one in place.
        UnityEngine.Object.Destroy(Make<EventProcessor>("Second EventProcessor").gameObject);
        Engine.Frame();
        Assert.True(EventProcessor.Exists());
    }

    [Fact]
    public void MoviesLoadAndStreamTheirPathsAndEnterTextShowsTheInput()
    {
        MediaPlayerCtrl k3D = Make<MediaPlayerCtrl>("3D");
        MediaPlayerCtrl k2D = Make<MediaPlayerCtrl>("2D");
        AutoStartMovies kAutoStart = Make<AutoStartMovies>("AutoStart");
        Engine.Set(kAutoStart, "m_k3Dmcr", k3D);
        Engine.Set(kAutoStart, "m_k2Dmcr", k2D);
        Engine.Set(kAutoStart, "m_kMovePath3D", "a360.mp4");
        Engine.Set(kAutoStart, "m_kMovePath2D", "plane.mp4");
        TestEasyMovieTexture kStream = Make<TestEasyMovieTexture>("Stream");
        // m_kControl is a public field and is set directly, while the AutoStartMovies fields go
        // through Engine.Set.
        kStream.m_kControl = k2D;
        InputField kField = Make<InputField>("Url");
        EnterText kEnter = Make<EnterText>("EnterText");
        kEnter.m_kDebugText = Make<Text>("Debug");
        Engine.StartScene();
        Engine.Frame();
        // In the first frame, AutoStartMovies hands each player its path, and both players reach
        // Loaded.
        Assert.Equal("a360.mp4", k3D.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.PlayerState.Loaded, k3D.State);
        Assert.Equal("plane.mp4", k2D.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.PlayerState.Loaded, k2D.State);

        // A URL given as a string streams in the 2D player, which then plays.
        kStream.setUrl("rtsp://a");
        kStream.StreamUrl();
        Assert.Equal("rtsp://a", k2D.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.PlayerState.Playing, k2D.State);
        Engine.Type(kField, "rtsp://b");
        // setUrl also takes the field itself and uses the text typed into it.
        kStream.setUrl(kField);
        kStream.StreamUrl();
        Assert.Equal("rtsp://b", k2D.m_strFileName);

        kEnter.DebugInput("typed");
        // DebugInput writes the text after a "Debug: " prefix.
        Assert.Equal("Debug: typed", kEnter.m_kDebugText.text);
    }

    [Fact]
    public void VRKeyboardDelegateRaisesShowAndHideAndWritesTheTextAndTheLoadError()
    {
        VRKeyboardDelegate kKeyboard = Make<VRKeyboardDelegate>("Keyboard");
        kKeyboard.keyboardText = Make<TextMeshProUGUI>("Text");
        Engine.StartScene();
        int iShown = 0;
        int iHidden = 0;
        kKeyboard.KeyboardShown += (kSender, kArgs) => iShown++;
        kKeyboard.KeyboardHidden += (kSender, kArgs) => iHidden++;
        kKeyboard.OnKeyboardShow();
        // Show and Hide each raise only their own event, once.
        Assert.Equal(new[] { 1, 0 }, new[] { iShown, iHidden });
        kKeyboard.OnKeyboardHide();
        Assert.Equal(new[] { 1, 1 }, new[] { iShown, iHidden });

        kKeyboard.OnKeyboardUpdate("hello");
        Assert.Equal("hello", kKeyboard.keyboardText.text);
        // An UNKNOWN error leaves the text as it was, while SDK_LOAD_FAILED replaces it with an
        // update hint.
        kKeyboard.OnKeyboardError(GvrKeyboardError.UNKNOWN);
        Assert.Equal("hello", kKeyboard.keyboardText.text);
        kKeyboard.OnKeyboardError(GvrKeyboardError.SDK_LOAD_FAILED);
        Assert.Equal("Please update the Daydream Keyboard app from the Play Store.", kKeyboard.keyboardText.text);
    }

    [Fact]
    public void IpAddressFieldRefusesMisplacedDotsAndColons()
    {
        InputField kField = Make<InputField>("Address", typeof(IpAddressField));
        Engine.StartScene();
        // Refused: the first dot, the second of "..", the colon after two dots and the fourth dot.
        Engine.Type(kField, ".1..2.3:.4.");
        Assert.Equal("1.2.3.4", kField.text);
        // Typing appends to 1.2.3.4. The first colon, which comes after all three dots, is kept,
        // and the second colon is refused.
        Engine.Type(kField, ":80:");
        Assert.Equal("1.2.3.4:80", kField.text);
    }

    [Fact]
    public void TruncateWithPixelCutsAStringWiderThanTheLimit()
    {
        TextMeshProUGUI kText = Make<TextMeshProUGUI>("Label");
        // 300 px against 250: five characters over and two more as a margin.
        Assert.Equal("abcdefghijklmnopqrstuvw", "abcdefghijklmnopqrstuvwxyz0123".TruncateWithPixel(kText, 250));
        // At 10 px a character, "short" is 50 px, within the limit, and comes back whole.
        Assert.Equal("short", "short".TruncateWithPixel(kText, 250));
    }
}
