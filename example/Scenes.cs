/*
 * Creates each scene's objects in code the way a loaded scene would have them. Make and the small
 * helpers create GameObjects with components. Engine.Set fills script fields by name, and
 * Engine.MarkPrefab is applied to templates the scripts are given as prefabs. Each Build method
 * returns a holder class that keeps the objects Program reads and drives later. Every builder
 * creates a CMSHandler first. Only BuildMenu360 gives it the real address; BuildVideoList and
 * BuildDaydream2D pass the address to their script's m_kCmsAddress field, and BuildStreams takes
 * none. Nothing is started here; Program calls Engine.StartScene afterwards.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as the engine would load it: objects, components, inspector values and prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These holder classes only keep the built objects Program needs once the scene runs.
    /// </summary>
    public class Menu360Scene
    {
        public Camera m_kCamera;
        public Menu360 m_kMenu;
        public MenuManager m_kManager;
        public UMP.UniversalMediaPlayer m_kPlayer;
        public Texture m_kDefaultTexture;
        public MenuInfoPanel m_kInfoPanel;
        public Menu360Item m_kPlayItem;
        public Menu360Item m_kBackItem;
        public Menu360Item[] m_akQuickItems;
    }

    public class VideoListScene
    {
        public CMSVideoManager m_kManager;
        public RectTransform m_kContent;
        public GameObject m_kDemoVideo;
        public UMP.UniversalMediaPlayer m_k360Player;
        public UMP.UniversalMediaPlayer m_k2DPlayer;
        public Animator m_kMainMenuAnimator;
    }

    public class Daydream2DScene
    {
        public Daydream2DMenu m_kMenu;
        public GameObject[] m_akPanels;
        public UMP.UniversalMediaPlayer m_k360Player;
        public UMP.UniversalMediaPlayer m_k2DPlayer;
    }

    public class StreamsScene
    {
        public MenuHandler m_kHandler;
        public InputField m_kAddressField;
        public StreamMenuEasyMovieTexture m_k360Menu;
        public StreamMenuEasyMovieTexture m_k2DMenu;
        public ScreenPlacementMenu m_kPlacementMenu;
        public GameObject m_kScreen;
        public Transform m_kAnchor;
    }

    public static GameObject Make(string p_kName, Transform p_kParent, params Type[] p_akComponents)
    {
        GameObject kObject = new GameObject(p_kName, p_akComponents);
        // Passing false keeps the object's local transform as created. A null parent leaves it at
        // the scene root.
        kObject.transform.SetParent(p_kParent, false);
        return kObject;
    }

    /// <summary>
    /// The RectTransform is added before T. Program uses this for TextMeshPro, TextMeshProUGUI,
    /// Text and RawImage children.
    /// </summary>
    private static T Text<T>(string p_kName, Transform p_kParent) where T : Component
    {
        return Make(p_kName, p_kParent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    public static Camera MainCamera()
    {
        GameObject kCamera = Make("Main Camera", null, typeof(Camera));
        // The MainCamera tag is what lets Camera.main find this camera.
        kCamera.tag = "MainCamera";
        return kCamera.GetComponent<Camera>();
    }

    public static CMSHandler Cms(string p_kAddress)
    {
        // Every builder calls this first, so each scene has a CMSHandler before its own scripts
        // exist.
        CMSHandler kCms = Make("CMSHandler", null, typeof(CMSHandler)).GetComponent<CMSHandler>();
        // Stands for whoever set the server's address before this scene.
        kCms.SetIpAddresse(p_kAddress);
        return kCms;
    }

    private static UMP.UniversalMediaPlayer Player(string p_kName)
    {
        UMP.UniversalMediaPlayer kPlayer = Make(p_kName, null, typeof(UMP.UniversalMediaPlayer)).GetComponent<UMP.UniversalMediaPlayer>();
        // The single screen is a child object with a MeshRenderer. Program reads its material to
        // see what the player shows.
        kPlayer.RenderingObjects = new[] { Make(p_kName + " Screen", kPlayer.transform, typeof(MeshRenderer)) };
        return kPlayer;
    }

    // A gazeable item: its colliders sit on children, one for each given layer.
    private static T Item<T>(string p_kName, Transform p_kParent, Vector3 p_kPosition, params string[] p_akLayers) where T : Menu360Item
    {
        GameObject kObject = Make(p_kName, p_kParent);
        // The item's own layer is the first one listed; the colliders below cover every listed
        // layer.
        kObject.layer = LayerMask.NameToLayer(p_akLayers[0]);
        kObject.transform.localPosition = p_kPosition;
        T kItem = kObject.AddComponent<T>();
        // These fields are set through Engine.Set by name, as the inspector would set them.
        Engine.Set(kItem, "m_kTextMeshVideoName", Text<TextMeshPro>("Name", kObject.transform));
        Engine.Set(kItem, "m_kReticleRenderer", Make("Reticle", kObject.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>());
        Engine.Set(kItem, "m_fZoomFactor", 0.5f);
        // Each layer gets its own SphereCollider child. Quick items get two, so they can be gazed
        // at on both the MainMenu and DetailMenu layers.
        foreach (string kLayer in p_akLayers)
        {
            GameObject kCollider = Make(kLayer + " Collider", kObject.transform, typeof(SphereCollider));
            kCollider.layer = LayerMask.NameToLayer(kLayer);
        }
        return kItem;
    }

    /// <summary>
    /// The 360° menu: a ring of streams at m_fRadius, the info panel on the DetailMenu layer, the
    /// quick items (gazeable on both layers) and the player.
    /// </summary>
    public static Menu360Scene BuildMenu360(string p_kCmsAddress, List<string> p_kStreams)
    {
        Menu360Scene kScene = new Menu360Scene();
        Cms(p_kCmsAddress);
        kScene.m_kManager = Make("MenuManager", null, typeof(MenuManager)).GetComponent<MenuManager>();
        kScene.m_kCamera = MainCamera();
        GazeInput kGaze = kScene.m_kCamera.gameObject.AddComponent<GazeInput>();
        Make("GVR Controller", null, typeof(RewiredCustomController));
        Rewired.ReInput.players.GetPlayer(0).SetActionButton("OK", 0);
        Rewired.ReInput.players.GetPlayer(0).SetActionButton("Back", 1);
        kScene.m_kPlayer = Player("Video Player");
        kScene.m_kDefaultTexture = new Texture2D(2, 2) { name = "Default Texture" };

        // The template ring item sits at the root at the origin, on the MainMenu layer only.
        GameObject kPrefab = Item<Menu360StreamItem>("Stream", null, Vector3.zero, "MainMenu").gameObject;
        Engine.MarkPrefab(kPrefab);

        GameObject kMenu = Make("Menu360", null);
        GameObject kPanel = Make("InfoPanel", kMenu.transform);
        kScene.m_kInfoPanel = kPanel.AddComponent<MenuInfoPanel>();
        kScene.m_kInfoPanel.m_kVideoTitle = Text<TextMeshPro>("Title", kPanel.transform);
        kScene.m_kInfoPanel.m_kVideoAuthor = Text<TextMeshPro>("Author", kPanel.transform);
        kScene.m_kInfoPanel.m_kVideoDescription = Text<TextMeshPro>("Description", kPanel.transform);
        // Play and Back sit 5 units ahead, 2 units left and right, and can only be gazed at on the
        // DetailMenu layer.
        kScene.m_kPlayItem = Item<Menu360DetailPlayItem>("Play", kPanel.transform, new Vector3(-2, 0, 5), "DetailMenu");
        kScene.m_kBackItem = Item<Menu360DetailBackItem>("Back", kPanel.transform, new Vector3(2, 0, 5), "DetailMenu");

        // The switch item is made first so it can be both quick item 4 and the prepare item's
        // m_kSwitchButton. It starts inactive.
        Menu360Item kSwitch = Item<Menu360QuickSwitchVrItem>("QuickSwitchVR", kMenu.transform, new Vector3(0, 0, -5), "MainMenu", "DetailMenu");
        // Each quick item is 5 units from the origin: for example (4, 0, -3) has length sqrt(16 +
        // 9) = 5. That places them inside the ring of radius 10.
        kScene.m_akQuickItems = new Menu360Item[]
        {
            Item<Menu360QuickAddItem>("QuickAdd", kMenu.transform, new Vector3(5, 0, 0), "MainMenu", "DetailMenu"),
            Item<Menu360QuickBackItem>("QuickBack", kMenu.transform, new Vector3(4, 0, -3), "MainMenu", "DetailMenu"),
            Item<Menu360QuickRemoveItem>("QuickRemove", kMenu.transform, new Vector3(3, 0, -4), "MainMenu", "DetailMenu"),
            Item<Menu360QuickPrepareVrItem>("QuickPrepareVR", kMenu.transform, new Vector3(-3, 0, -4), "MainMenu", "DetailMenu"),
            kSwitch
        };
        // Index 3 is the prepare-VR item, which receives the switch as the object it controls.
        Engine.Set(kScene.m_akQuickItems[3], "m_kSwitchButton", kSwitch.gameObject);
        kSwitch.gameObject.SetActive(false);

        // Menu360 is added once the info panel, the quick items and the prefab exist, and its
        // fields are set by name right after.
        kScene.m_kMenu = kMenu.AddComponent<Menu360>();
        Engine.Set(kScene.m_kMenu, "m_kPlayerDefaultTexture", kScene.m_kDefaultTexture);
        Engine.Set(kScene.m_kMenu, "m_VideoPlayer", kScene.m_kPlayer);
        Engine.Set(kScene.m_kMenu, "m_kInfoPanel", kPanel);
        Engine.Set(kScene.m_kMenu, "m_kStreamPrefab", kPrefab);
        // The streams list given by Program becomes the menu's m_iStreams.
        Engine.Set(kScene.m_kMenu, "m_iStreams", p_kStreams);
        // With a radius of 10, Program expects ring items about 10 units from the camera.
        Engine.Set(kScene.m_kMenu, "m_fRadius", 10f);
        Engine.Set(kScene.m_kMenu, "m_kHeader", Make("Header", kMenu.transform));
        // The gaze input on the camera is given the menu component.
        Engine.Set(kGaze, "m_kMainMenu", kScene.m_kMenu);
        return kScene;
    }

    // A row: name and description, a button and a thumbnail.
    private static Transform VideoRow()
    {
        // The Button is on the row's root, so the row's own button is what StreamVideoUI.button
        // receives.
        GameObject kRow = Make("Video Row", null, typeof(RectTransform), typeof(Button));
        StreamVideoUI kUI = kRow.AddComponent<StreamVideoUI>();
        kUI.videoName = Text<TextMeshProUGUI>("Name", kRow.transform);
        kUI.text = Text<TextMeshProUGUI>("Description", kRow.transform);
        kUI.button = kRow.GetComponent<Button>();
        // The thumbnail is a RawImage built with the same helper as the text children.
        kUI.KProfilePic = Text<RawImage>("Thumbnail", kRow.transform);
        Engine.MarkPrefab(kRow);
        return kRow.transform;
    }

    /// <summary>
    /// The 2D video list: rows in a scrolling content area, a demo row, both players and the main
    /// menu's animator.
    /// </summary>
    public static VideoListScene BuildVideoList(string p_kCmsAddress, bool p_bHideDemoVideo)
    {
        VideoListScene kScene = new VideoListScene();
        // The handler gets no address here; the list manager receives it through m_kCmsAddress
        // below.
        Cms("");
        kScene.m_kContent = (RectTransform)Make("Content", null, typeof(RectTransform)).transform;
        // The demo row is created as the content's first child, so fetched rows follow it. That is
        // why Program waits for more than one child and takes row 1 as the first fetched 360 row.
        kScene.m_kDemoVideo = Make("Demo Video", kScene.m_kContent, typeof(RectTransform));
        // The content starts 320 units high, so Program's printed height shows any change.
        kScene.m_kContent.sizeDelta = new Vector2(0, 320);
        GameObject kHeader = Make("2D Header", null, typeof(RectTransform));
        // Copies of this header are named "2D Header(Clone)", which Program searches for.
        Engine.MarkPrefab(kHeader);
        kScene.m_k360Player = Player("360 Player");
        kScene.m_k2DPlayer = Player("2D Player");
        kScene.m_kMainMenuAnimator = Make("Main Menu", null, typeof(Animator)).GetComponent<Animator>();

        kScene.m_kManager = Make("CMSVideoManager", null, typeof(CMSVideoManager)).GetComponent<CMSVideoManager>();
        kScene.m_kManager.m_kVideoPrefab = VideoRow();
        kScene.m_kManager.m_k2DVideoPrefab = kHeader.transform;
        kScene.m_kManager.m_kVideoContent = kScene.m_kContent;
        kScene.m_kManager.m_k360Player = kScene.m_k360Player;
        kScene.m_kManager.m_k2DPlayer = kScene.m_k2DPlayer;
        kScene.m_kManager.m_kMainMenuAnimator = kScene.m_kMainMenuAnimator;
        kScene.m_kManager.m_kDemoVideo = kScene.m_kDemoVideo;
        kScene.m_kManager.m_bHideDemoVideo = p_bHideDemoVideo;
        Engine.Set(kScene.m_kManager, "m_kCmsAddress", p_kCmsAddress);
        return kScene;
    }

    /// <summary>
    /// The Daydream 2D menu: the 360, 2D, menu, twitter and youtube panels, the row prefab and both
    /// players.
    /// </summary>
    public static Daydream2DScene BuildDaydream2D(string p_kCmsAddress)
    {
        Daydream2DScene kScene = new Daydream2DScene();
        Cms("");
        // The names double as field names for Engine.Set and, without their first three
        // characters, as object names. For example, "m_kVideo360Panel" becomes "Video360Panel".
        string[] akPanels = { "m_kVideo360Panel", "m_kVideo2DPanel", "m_kMenuPanel", "m_kTwitterPanel", "m_kYoutubePanel" };
        kScene.m_akPanels = Array.ConvertAll(akPanels, kName => Make(kName.Substring(3), null, typeof(RectTransform)));
        kScene.m_k360Player = Player("360 Player");
        kScene.m_k2DPlayer = Player("2D Player");

        kScene.m_kMenu = Make("Daydream2DMenu", null, typeof(Daydream2DMenu)).GetComponent<Daydream2DMenu>();
        kScene.m_kMenu.m_kVideoPrefab = VideoRow();
        for (int i = 0; i < akPanels.Length; i++)
        {
            // Each panel goes into the field of the same name, in array order, so panel 0 is the
            // 360 panel and panel 1 the 2D panel.
            Engine.Set(kScene.m_kMenu, akPanels[i], kScene.m_akPanels[i]);
        }
        Engine.Set(kScene.m_kMenu, "m_k360Player", kScene.m_k360Player);
        Engine.Set(kScene.m_kMenu, "m_k2DPlayer", kScene.m_k2DPlayer);
        Engine.Set(kScene.m_kMenu, "m_kCmsAddress", p_kCmsAddress);
        return kScene;
    }

    private static StreamMenuEasyMovieTexture StreamMenu(string p_kName, Transform p_kParent, int p_iType)
    {
        GameObject kMenu = Make(p_kName, p_kParent);
        // The menu starts inactive.
        kMenu.SetActive(false);
        StreamMenuEasyMovieTexture kStreamMenu = kMenu.AddComponent<StreamMenuEasyMovieTexture>();
        // The player lives on its own root object, outside the menu.
        kStreamMenu.m_kVideoPlayer = Make(p_kName + " Player", null, typeof(MediaPlayerCtrl)).GetComponent<MediaPlayerCtrl>();

        // Each stream menu gets its own button template with a Text label child.
        GameObject kButton = Make("Stream Button", null, typeof(RectTransform), typeof(Button), typeof(StreamButton));
        Engine.Set(kButton.GetComponent<StreamButton>(), "m_kNameText", Text<Text>("Label", kButton.transform));
        Engine.MarkPrefab(kButton);

        // The window is the menu's first child and its Content is the window's first child.
        // Program's StreamButtons relies on that path. The window starts inactive.
        GameObject kWindow = Make("Stream Window", kMenu.transform);
        kWindow.SetActive(false);
        // The type is 0 for the 360 menu and 1 for the 2D menu, as BuildStreams passes it.
        Engine.Set(kStreamMenu, "m_kStreamType", p_iType);
        Engine.Set(kStreamMenu, "m_kStreamButtonPrefab", kButton);
        Engine.Set(kStreamMenu, "m_kStreamWindow", kWindow);
        Engine.Set(kStreamMenu, "m_kStreamContentParent", Make("Content", kWindow.transform));
        Engine.Set(kStreamMenu, "m_kStandbyWindow", Make("Standby Window", kMenu.transform));
        Engine.Set(kStreamMenu, "m_kProgressDisplay", Text<Text>("Progress", kMenu.transform));
        return kStreamMenu;
    }

    /// <summary>
    /// The stream menus: the address menu, the 360 and 2D stream lists and the screen placement,
    /// all under the MenuHandler.
    /// </summary>
    public static StreamsScene BuildStreams()
    {
        StreamsScene kScene = new StreamsScene();
        Cms("");
        GameObject kHandler = Make("MenuHandler", null, typeof(MenuHandler));
        kScene.m_kHandler = kHandler.GetComponent<MenuHandler>();
        // The InputField and the IpAddressField share one object, which also serves as the
        // handler's address menu.
        GameObject kAddressMenu = Make("Address Menu", kHandler.transform, typeof(RectTransform), typeof(InputField), typeof(IpAddressField));
        kScene.m_kAddressField = kAddressMenu.GetComponent<InputField>();
        kScene.m_k360Menu = StreamMenu("360 Streams", kHandler.transform, 0);
        kScene.m_k2DMenu = StreamMenu("2D Streams", kHandler.transform, 1);

        GameObject kPlacement = Make("Screen Placement", kHandler.transform);
        // The placement menu starts inactive; Program waits for it to become active after a 2D
        // stream is chosen.
        kPlacement.SetActive(false);
        kScene.m_kPlacementMenu = kPlacement.AddComponent<ScreenPlacementMenu>();
        // The screen is a root object, not under the placement menu, so placing it moves only the
        // screen.
        kScene.m_kScreen = Make("2D Screen", null);
        kScene.m_kAnchor = Make("Corner Anchor", kPlacement.transform).transform;
        // The anchor's world pose is set directly; Program passes it to SetScreenPosition.
        kScene.m_kAnchor.position = new Vector3(3, 1.5f, 4);
        kScene.m_kAnchor.rotation = Quaternion.Euler(0, 30, 0);
        Engine.Set(kScene.m_kPlacementMenu, "m_kScreen", kScene.m_kScreen);

        // The handler gets the address menu and both stream menus by field name.
        Engine.Set(kScene.m_kHandler, "m_kCMSMenu", kAddressMenu);
        Engine.Set(kScene.m_kHandler, "m_kStreamMenu", kScene.m_k360Menu);
        Engine.Set(kScene.m_kHandler, "m_k2DStreamMenu", kScene.m_k2DMenu);
        Engine.Set(kScene.m_kHandler, "m_k2DScreenPlaceMenu", kScene.m_kPlacementMenu);
        return kScene;
    }
}
