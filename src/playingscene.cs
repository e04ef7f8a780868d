/*
 * Builds and runs the playing scene for the slot theme named by Theme.CurrentThemeName. Awake
 * records the scene key, initialises scene data, asks subclasses for a ThemeUtility, publishes
 * Instance and subscribes to UILogicController enable events. Start plays the enter sound,
 * instantiates the background and paytable, sets up audio, and builds the play plane. The play
 * plane gets images, grid and/or classic viewports, and controllers whose types come from the
 * theme's SlotsClasses. SetStaticUI later skins these objects from the theme config by finding
 * them by the names DrawplayPlane gives them. OnDestroy unsubscribes and clears Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using EvleRio;
using UnityEngine.SceneManagement;

public class PlayingScene : MonoBehaviour
{
    private GameObject _TopView;
    /// <summary>
    /// Looked up by name on first use and then cached; while no TopView exists, each read searches
    /// again.
    /// </summary>
    public GameObject TopView
    {
        get
        {
            if (_TopView == null)
            {
                _TopView = GameObject.Find("TopView");
            }
            return _TopView;
        }
    }
    public ThemeUtility CurThemeUtility { get; protected set; }

    public static PlayingScene Instance { get; private set; }

    /// <summary>
    /// Factory for the theme-specific component types, chosen by the config's PlayingName.
    /// </summary>
    protected SlotsClasses slots;

    protected virtual void Awake()
    {
        // The scene key is the lobby scene type, an underscore, then the theme name that
        // ThemeManager.EnterTheme set.
        GameConfig.SetCurScene(LobbySceneManager.lobby_scene_type + "_" + Theme.CurrentThemeName);
        GameManager.Instance.SetSceneData();//关卡进入场景的初始化数据

        CurThemeUtility = GetThemeUtility();

        Instance = this;

        OnLightningLinkAwakePartial();
    }

    /// <summary>
    /// Hook for subclasses; the base scene supplies no ThemeUtility.
    /// </summary>
    protected virtual ThemeUtility GetThemeUtility()
    {
        return null;
    }
    protected virtual void Start()
    {

        BaseSoundPlayer.Instance.PlayThemeEnter();
        // ThemeConfig.Scale takes the x component of this object's RectTransform scale.
        ThemeConfig.Scale = transform.GetComponent<RectTransform>().localScale.x;
        var backGround = Instantiate(SlotsPrefabs.Background, transform).GetComponent<Image>();
        var PaytablePanel = Instantiate(SlotsPrefabs.PaytablePanel, GameObject.Find("TopView").transform);
        // All three steps work on the freshly instantiated background. The audio sources attach to
        // it and its parent, and each play plane object is first created under it.
        InitAudio(backGround);
        DrawGround(backGround);
        DrawplayPlane(backGround);

        if (GameConfig .unit_test != 0)//测试运行，初始化测试spin
        {
            TestSpinUnitHelper.GetInstance().InitHelper();
        }

        OnStartPartial();
    }

    private void OnStartPartial()
    {

    }

    private void InitAudio(Image backGround)
    {
        // Adds a listener only when the scene has none, so only one AudioListener exists.
        if (FindObjectOfType<AudioListener>() == null)
        {
            gameObject.AddComponent<AudioListener>();
        }
        // Music plays from a source on the background and sound effects from a separate source on
        // its parent, this object, so the two players never share one AudioSource.
        SlotsMusicPlayer.Init(backGround.gameObject.AddComponent<AudioSource>());
        SlotsSoundPlayer.Init(backGround.transform.parent.gameObject.AddComponent<AudioSource>());

    }
    private void DrawGround(Image backGround)
    {
        backGround.name = "BackGround";

    }
    private void DrawplayPlane(Image backGround)
    {
        // The current theme config drives the rotation type, the views built, the resolution
        // scaling and the offsets below.
        var themeConfig = ThemeConfigPool.GetCurrentConfig();
        slots = SlotsClasses.BuildSlotsClass(themeConfig.PlayingName);

        var base_play_plane = TranformHelper.FindTransformWithName(transform, "Base_Plane");

        //图标背景
        var item_Bg = Instantiate(SlotsPrefabs.image, backGround.transform).GetComponent<Image>();
        item_Bg.name = "item_bg";
        // Each item is instantiated under the background, then reparented to Base_Plane with
        // worldPositionStays false so it keeps its prefab-local layout. Creation order sets draw
        // order, so item_bg sits below the lines, viewports and frame.
        item_Bg.transform.SetParent(base_play_plane, false);

        var item_Line = Instantiate(SlotsPrefabs.image, backGround.transform).GetComponent<Image>();
        item_Line.name = "Item_Line";
        item_Line.transform.SetParent(base_play_plane, false);

        // Grid creates View_3, with the grid controller, and View_4. ClassicAndGrid creates both
        // too but deactivates them and skips Initialize. Classic creates neither.
        if (themeConfig.rotationType == RotationType.Grid || themeConfig.rotationType == RotationType.ClassicAndGrid)
        {
            var view = CreateViewPort(backGround, SlotsPrefabs.Viewport, base_play_plane, "View_3");
            view.AddComponent(slots.GetGridRotationController());
            var view4 = CreateViewPort(backGround, SlotsPrefabs.Viewport2, base_play_plane, "View_4");

            if (themeConfig.rotationType == RotationType.ClassicAndGrid)
            {
                view.SetActive(false);
                view4.SetActive(false);
            }
            else
            {
                view.GetComponent<GridRotationController>().Initialize();
            }
        }

        // Classic and ClassicAndGrid add View, with an optional shaped mask and the classic
        // controller, plus View_2. A ClassicAndGrid theme thus ends with four views, and only the
        // classic pair is active.
        if ((themeConfig.rotationType == RotationType.Classic || themeConfig.rotationType == RotationType.ClassicAndGrid))
        {
            var view = CreateViewPort(backGround, SlotsPrefabs.Viewport, base_play_plane, "View");
            ReSetViewMask(view);
            view.AddComponent(slots.GetClassicRotationController());
            CreateViewPort(backGround, SlotsPrefabs.Viewport2, base_play_plane, "View_2");
            view.GetComponent<ClassicRotationController>().Initialize();
        }

        // The frame image is created after the viewports so it draws above the reels.
        var playPlane = Instantiate(SlotsPrefabs.image, backGround.transform).GetComponent<Image>();
        playPlane.name = "playPlane";
        playPlane.transform.SetParent(base_play_plane, false);

        // View_2 and View_4 are then moved to the end of Base_Plane's children so they draw above
        // the frame; a view not built for this rotation type is skipped.
        var layerEffect = TranformHelper.FindTransformWithName(transform, "View_2");
        if (layerEffect != null)
        {
            layerEffect.SetAsLastSibling();
        }

        var view2 = TranformHelper.FindTransformWithName(transform, "View_4");
        if (view2 != null)
        {
            view2.SetAsLastSibling();
        }
        slots = SlotsClasses.BuildSlotsClass(themeConfig.PlayingName);
        // The theme controller goes on the background before the UI logic controller and the three
        // bar controllers.
        backGround.gameObject.AddComponent(slots.GetThemeController());
        OnDrawplayPlane_SwitchUILogicController(backGround);//应该在ThemeController初始化投注金额
        // Top_Bar, PlayBar and Bottom_Bar are found by name under the background, so the
        // Background prefab must contain them.
        var topBar = TranformHelper.FindTransformWithName(backGround.transform, "Top_Bar");
        topBar.gameObject.AddComponent<TopBarUIController>();
        var playBar = TranformHelper.FindTransformWithName(backGround.transform, "PlayBar");
        playBar.gameObject.AddComponent(slots.GetPlayBarUIController());
        var bottomBar = TranformHelper.FindTransformWithName(backGround.transform, "Bottom_Bar");
        bottomBar.gameObject.AddComponent(slots.GetBottomBarUIController());

        //根据分辨率调整UI           
        if (themeConfig.resolution.Width != 1920 || themeConfig.resolution.Height != 1080)
        {
                // A theme authored at any resolution other than 1920x1080 gets the 1280-based
                // scale; a 1920x1080 theme gets a uniform scale.
                base_play_plane.transform.localScale = DynamicAdaptation.GetScaleVector3For1280(base_play_plane);
        }
        else
        {
            base_play_plane.localScale = DynamicAdaptation.GetScaleUniform(base_play_plane);
        }
        // The config's UI offsets are applied after scaling, as a local position within
        // Base_Plane's parent.
        base_play_plane.transform.localPosition = new Vector3(themeConfig.UI.offset_x, themeConfig.UI.offset_y);
    }

    protected virtual void OnDrawplayPlane_SwitchUILogicController(Image backGround)
    {
        // A session with free spins left or a retrigger count above zero gets the free-spin UI
        // logic, so entering mid free-spin resumes that mode. Otherwise the normal UI logic is
        // used.
        if (ThemeSession.Instance.FreeSpinLeft() > 0 || ThemeSession.Instance.RetriggerCount() > 0)
        {
            backGround.gameObject.AddComponent(slots.GetFreeUILogicController());
        }
        else
        {
            backGround.gameObject.AddComponent(slots.GetNormalUILogicController());
        }
    }

    /// <summary>
    /// The parameter named gameObject hides the component's own gameObject property; here it is the
    /// prefab to copy.
    /// </summary>
    private GameObject CreateViewPort(Image backGround, GameObject gameObject, Transform parent, string name)
    {
        var view = Instantiate(gameObject, backGround.transform);
        view.name = name;
        view.transform.SetParent(parent, false);
        return view;
    }

    /// <summary>
    /// Must run after Start has built the scene, because it finds BackGround, item_bg, playPlane,
    /// Item_Line, PlayBar and Base_Plane by global name. It also uses PlayBarUIController.Instance.
    /// Empty strings in the config keep the prefab's images.
    /// </summary>
    public void SetStaticUI()
    {
        var themeConfig = ThemeConfigPool.GetCurrentConfig();
        #region 固定在主题场景中的图片对象
        Image backGround = GameObject.Find("BackGround").GetComponent<Image>();
        Image item_Bg = GameObject.Find("item_bg").GetComponent<Image>();

        GameObject playBar = GameObject.Find("PlayBar");
        GameObject view1 = GameObject.Find("View");

        Image playPlane = GameObject.Find("playPlane").GetComponent<Image>();
        Image item_Line = GameObject.Find("Item_Line").GetComponent<Image>();
        var view_2_transform = TranformHelper.FindTransformWithName(transform, "View_2");
        var view_4_transform = TranformHelper.FindTransformWithName(transform, "View_4");
        GameObject base_play_plane = GameObject.Find("Base_Plane");
        GameObject japotPanel;
        // jackpot_pos names the object the jackpot bar is anchored to; when it is empty,
        // topJackpotPanel is used.
        if (themeConfig.UI.jackpot_pos != string.Empty)
        {
            japotPanel = GameObject.Find(themeConfig.UI.jackpot_pos);
        }
        else
        {
            japotPanel = GameObject.Find("topJackpotPanel");
        }
        #endregion

        if (themeConfig.UI.Background != string.Empty)
        {
            backGround.overrideSprite = SlotsResourcesLoader.GetSprite(themeConfig.UI.Background);
        }
        if (themeConfig.UI.spin_background.Image != string.Empty)
        {
            item_Bg.sprite = SlotsResourcesLoader.GetSprite(themeConfig.UI.spin_background.Image);
            // SetNativeSize resizes the image to the new sprite's pixel size.
            item_Bg.SetNativeSize();
        }

        if (view_2_transform != null)
        {
            // Both auxiliary views get the configured viewport size; a view that was not built is
            // skipped.
            view_2_transform.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(themeConfig.UI.view_ports.Width, themeConfig.UI.view_ports.Height);
        }
        if (view_4_transform != null)
        {
            view_4_transform.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(themeConfig.UI.view_ports.Width, themeConfig.UI.view_ports.Height);
        }

        // A non-1920x1080 theme gets a ReMainingView, scaled by 2/3, under View_2 and moves the
        // play bar labels into it. This is only done once, and only when View_2 exists.
        if (themeConfig.resolution.Width != 1920 || themeConfig.resolution.Height != 1080)
        {
            if (GameObject.Find("ReMainingView") == null && view_2_transform != null)
            {
                var viewport3 = Instantiate(SlotsPrefabs.Viewport2, view_2_transform.transform);
                viewport3.name = "ReMainingView";
                Destroy(viewport3.GetComponent<Image>());
                viewport3.transform.localScale = new Vector3(0.6666667f, 0.6666667f);
                PlayBarUIController.Instance.ResetLabelsParent(viewport3.transform);
            }
        }
        Debug.Log("themeConfig.UI.Play_frame :" + themeConfig.UI.Play_frame);
        if (themeConfig.UI.Play_frame != string.Empty)
        {
            playPlane.sprite = SlotsResourcesLoader.GetSprite(themeConfig.UI.Play_frame);
            playPlane.SetNativeSize();
            // After resizing, the frame is placed at the config's frame offsets.
            playPlane.transform.localPosition = new Vector3(ThemeConfigPool.GetCurrentConfig().FrameOffsetX, ThemeConfigPool.GetCurrentConfig().FrameOffsetY, 0);

        }
        Debug.Log("themeConfig.UI.Item_line:" + themeConfig.UI.Item_line);
        if (themeConfig.UI.Item_line != string.Empty)
        {
            item_Line.sprite = SlotsResourcesLoader.GetSprite(themeConfig.UI.Item_line);
            item_Line.SetNativeSize();
        }
        InitJackpotBar(themeConfig, playBar, japotPanel);
    }
    protected virtual void InitJackpotBar(ThemeConfig themeConfig, GameObject playBar, GameObject japotPanel)
    {
        // An empty jackpot_bar leaves the scene's jackpot bar untouched.
        if (themeConfig.UI.jackpot_bar != string.Empty)
        {
            var jackpot = GameObject.Find("JackpotBar");
            if (jackpot != null)
            {
                // DestroyImmediate removes the old bar within this frame, so it is gone before the
                // new object takes the JackpotBar name.
                DestroyImmediate(jackpot);
            }
            Debug.Log("jackpotbar位置：" + themeConfig.UI.jackpot_bar);
            var jackpotBar = Instantiate(SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(themeConfig.UI.jackpot_bar), playBar.transform);
            jackpotBar.name = "JackpotBar";
            // Sets the world position to the anchor panel's position plus the configured offsets,
            // while the bar stays a child of the play bar.
            jackpotBar.transform.position = japotPanel.transform.position + new Vector3(themeConfig.UI.Jackpot_offset_x, themeConfig.UI.Jackpot_offset_y);
            jackpotBar.AddComponent(slots.GetJackpotUIController());

        }
    }
    public void ReSetSprite(Image image, Sprite sprite)
    {
        image.overrideSprite = sprite;
    }

    public void ReSetPos(GameObject obj, Vector2 pos)
    {
        obj.GetComponent<RectTransform>().anchoredPosition = pos;
    }

    public void ReSetPosition_BasePlane(Vector2 pos)
    {
        GameObject.Find("Base_Plane").transform.position = pos;
    }
    public void ReSetSize(GameObject obj, Vector2 sizedaelta)
    {
        obj.transform.GetComponent<RectTransform>().sizeDelta = sizedaelta;
    }

    /// <summary>
    /// Unsubscribes so the event no longer reaches a destroyed scene, and clears the static
    /// Instance.
    /// </summary>
    protected virtual void OnDestroy()
    {
        UILogicController.OnUILogicEnableEvent -= OnLightningLinkUILogicEnable;
        Instance = null;
    }

    /// <summary>
    /// Gives View a non-rectangular mask when the config names a mask prefab, meaning a name longer
    /// than one character. The prefab's MeshMask triangles and vertices are copied onto View, along
    /// with a trigger PolygonCollider2D and a MeshImage bound to the mask. Nothing happens if the
    /// prefab has no MeshMask or View already has one. Any exception is logged so scene building
    /// continues.
    /// </summary>
    private void ReSetViewMask(GameObject view)
    {
        try
        {
            if (ThemeConfigPool.GetCurrentConfig().Mask.Length > 1)
            {
                var go = SlotsResourcesLoader.GetGameObject(ThemeConfigPool.GetCurrentConfig().Mask);
                if (go != null && view.GetComponent<MeshMask>() == null)
                {
                    var goMask = go.GetComponent<MeshMask>();
                    if (goMask == null)
                    {
                        return;
                    }
                    var polygonCollider = view.AddComponent<PolygonCollider2D>();
                    polygonCollider.isTrigger = true;
                    var mask = view.AddComponent<MeshMask>();
                    mask.triangles = goMask.triangles;
                    mask.vertices = goMask.vertices;
                    var image = view.AddComponent<MeshImage>();
                    image.mask = mask;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("生成异型View失败，异常: " + e);
        }
    }

    #region 闪电直播
    private void OnLightningLinkAwakePartial()
    {
        // Removing before adding leaves at most one subscription for this scene, even if this code
        // runs again.
        UILogicController.OnUILogicEnableEvent -= OnLightningLinkUILogicEnable;
        UILogicController.OnUILogicEnableEvent += OnLightningLinkUILogicEnable;
    }

    /// <summary>
    /// Subclasses return the component type to add to each enabled UILogicController; null means
    /// none is added.
    /// </summary>
    protected virtual Type GetLightningLinkUI()
    {
        return null;
    }

    protected virtual void OnLightningLinkUILogicEnable(UILogicController obj)
    {
        if (obj == null)
        {
            Debug.LogError("OnLightningLinkUILogicEnable obj == null");
            return;
        }
        var lightInfoType = GetLightningLinkUI();
        if (lightInfoType == null)
        {
            return;
        }
        // Adds the type through the project's AddComponent extension with its OnlyOne option.
        obj.gameObject.AddComponent(lightInfoType, AddComponentType.OnlyOne);
    }
    #endregion
}
