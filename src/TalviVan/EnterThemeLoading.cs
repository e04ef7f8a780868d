/*
 * Runs the loading screen shown while entering a slot theme. Awake picks the theme and sends the
 * enter-theme and profile requests, and Start loads the theme's bundles in order and then sets
 * isReady. A coroutine fills the left and right loading panels from the first source that holds
 * the theme's diagram assets. Update redraws the progress bar each frame and, once the bundles,
 * the server's enter-theme reply and the user flag are all ready, reports the loading time and
 * loads the Theme scene once. Downloaded diagram bundles are kept in a static dictionary, so a
 * later entry into the same theme skips the download.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using EvleRio;
using EvviRex;
using PritaTra;
using System;
using CalneTia;
using UnityEngine.Networking;

namespace TalviVan
{
    /// <summary>
    /// 点击老虎机主题icon，进入老虎机场景。
    /// </summary>
    public class EnterThemeLoading : MonoBehaviour
    {
        /// <summary>
        ///  进度条
        /// </summary>
        public GameObject process;
        /// <summary>
        /// Created in Awake and sent once, at the moment Update switches to the Theme scene.
        /// </summary>
        private UserEvent enter_Event;
        /// <summary>
        /// Static, so it is shared by every instance and outlives this component across scene
        /// loads. It maps the name from GetThemeNameNotVIP, not lower-cased, to its downloaded
        /// diagram bundle, so a second visit to the same theme reuses the bundle instead of
        /// downloading it again.
        /// </summary>
        private static Dictionary<string, AssetBundle> loadingDic = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Set only by EnterThemeResponse on a code 0 reply, and one of the three conditions
        /// IsReady checks.
        /// </summary>
        private bool isThemeReceive = false;
        /// <summary>
        /// Captured when the component is constructed, before Awake runs; Update subtracts it from
        /// the current time to report how long loading took.
        /// </summary>
        private double startLoadingTime = PritaTra.TimeUtils.GetCurrentSeconds();
        /// <summary>
        /// Lets Update load the Theme scene and report the loading time only once, even though
        /// IsReady stays true on later frames.
        /// </summary>
        private bool isEntered = false;
        /// <summary>
        /// Set at the end of Start, after every bundle load that Start yields on has finished.
        /// </summary>
        private bool isReady = false;
        /// <summary>
        /// These panels are found under the parent in Init only when no default theme is set. Left
        /// and right hold the diagram image and texts, and middle holds the theme icon.
        /// </summary>
        private Transform left = null;
        private Transform middle = null;
        private Transform right = null;
        /// <summary>
        /// Static, so any code can change it; it is sent with every enter-theme request, including
        /// the retry in EnterThemeResponse.
        /// </summary>
        public static string ThemeType = "normal";
        private GameObject themeIconPrefabs;
        /// <summary>
        /// Assigned in Awake from ThemeManager, or in LoadByDefultTheme when a default theme is
        /// configured; the icon, diagram and progress code all read it.
        /// </summary>
        private Theme theme;
        /// <summary>
        /// Loader for the locally stored diagram bundle, set in Start; CreateLoadingDetail waits
        /// for it before reading from it.
        /// </summary>
        private ResourcesLoader loadingLoader;
        
        //loading页面资源和控件
        private Image left_image;
        private Text Left_title;
        private Text left_descript;
        private Image right_image;
        private Text right_title;
        private Text right_descript;
        

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // The loading panels and icon are built only when no default theme is configured,
            // while the server requests below are sent in both cases.
            if (GameConfig.default_theme == string.Empty)
            {
                left = TranformHelper.FindTransformWithName(transform.parent, "left_image");
                middle = TranformHelper.FindTransformWithName(transform.parent, "middle_image");
                right = TranformHelper.FindTransformWithName(transform.parent, "right_image");
                CreateMiddleIcon();
                StartCoroutine(CreateLoadingDetail());
            }
            Debug.Log("注册消息");
            // Registers the handler before the request goes out; Unity's SendMessage calls the
            // private EnterThemeResponse by name on this GameObject.
            MessageHandlers.AddListener("slots_enter_theme", message => SendMessage("EnterThemeResponse", message));
            MessageSender.getInstance().EnterTheme(Theme.CurrentThemeName.ToLower(), ThemeType);

            // Cleared before the profile request, so IsReady stays false until something sets this
            // flag back to true.
            GameManager.Instance.isUserReady = false;
            MessageSender.getInstance().Profile();
        }
        /// <summary>
        /// 创建Loading的详细信息
        /// </summary>
        IEnumerator CreateLoadingDetail()
        {
            // Waits until the lobby loading bundle exists and has finished, because the first
            // branch below queries it; Start may be the one that began its load.
            yield return new WaitUntil(() => LobbyResourcesLoader.Loading != null && LobbyResourcesLoader.Loading.IsFinished());

            // Hides the panels and clears their texts so nothing stale shows while a source is
            // found, or, in the download branch, until the download ends.
            InitLoading();

            // Sources are tried in this order: the lobby loading bundle, a locally stored diagram
            // file, the static download cache, then a fresh download. Keys are built from the
            // lower-cased theme name: if GetThemeNameNotVIP returns "Dragon", the text key is
            // "diagram__diagram_dragon__text" and the two sprite keys end in "__left" and
            // "__right".
            if (LobbyResourcesLoader.Loading.Contains("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__text"))
            {
                // Alpha goes back to 1 to reveal the images that InitLoading hid.
                left_image.color = new Color(1, 1, 1, 1);
                right_image.color = new Color(1, 1, 1, 1);
                left_image.overrideSprite = LobbyResourcesLoader.Loading.GetSprite("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__left");
                left_image.SetNativeSize();
                right_image.overrideSprite = LobbyResourcesLoader.Loading.GetSprite("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__right");
                right_image.SetNativeSize();

                // The JSON holds the four panel strings under loading_title_left,
                // loading_text_left, loading_title_right and loading_text_right.
                JsonData loadin_res = LobbyResourcesLoader.Loading.GetJsonData("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__text");
                Left_title.text = JsonUtil.GetString(loadin_res, "loading_title_left");
                left_descript.text = JsonUtil.GetString(loadin_res, "loading_text_left");
                right_title.text = JsonUtil.GetString(loadin_res, "loading_title_right");
                right_descript.text = JsonUtil.GetString(loadin_res, "loading_text_right");
                Debug.Log("本地   Left_title.text:" + Left_title.text + "   left_descript.text:" + left_descript.text + "    right_title.text:" + right_descript.text);

            }
            else if (FileUtils.IsFileExist("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower()))
            {
                // Start checks the same file name before loading the lobby_aloneloading2theme
                // bundle, so this branch and that load occur together.
                left_image.color = new Color(1, 1, 1, 1);
                right_image.color = new Color(1, 1, 1, 1);
                // loadingLoader is assigned in Start when this file exists. Until Start has
                // reached that point it is still null, so this waits for it.
                yield return new WaitUntil(() => loadingLoader != null);
                left_image.overrideSprite = loadingLoader.GetSprite("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__left");
                left_image.SetNativeSize();
                right_image.overrideSprite = loadingLoader.GetSprite("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__right");
                right_image.SetNativeSize();

                JsonData loadin_res = loadingLoader.GetJsonData("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__text");
                Left_title.text = JsonUtil.GetString(loadin_res, "loading_title_left");
                left_descript.text = JsonUtil.GetString(loadin_res, "loading_text_left");
                right_title.text = JsonUtil.GetString(loadin_res, "loading_title_right");
                right_descript.text = JsonUtil.GetString(loadin_res, "loading_text_right");
                Debug.Log("本地   Left_title.text:" + Left_title.text + "   left_descript.text:" + left_descript.text + "    right_title.text:" + right_descript.text);
            }
            else if (loadingDic.ContainsKey(theme.GetThemeNameNotVIP()))
            {
                // A cache hit from an earlier download in this session; the static dictionary
                // outlives this component.
                SetRemoteDetail(left_image, Left_title, left_descript, right_image, right_title, right_descript, loadingDic[theme.GetThemeNameNotVIP()]);
            }
            else
            {
                // The url and the name share the diagram/diagram_<theme> path, and the url also
                // carries the resource root in front. OnDownloaded fills the panels when the
                // request ends.
                string url = GameConfig.GetResourcePath() + "diagram/diagram_" + theme.GetThemeNameNotVIP().ToLower();
                string name = "diagram/diagram_" + theme.GetThemeNameNotVIP().ToLower();
                AssetsDownloader downloader = new AssetsDownloader();//直接下载
                StartCoroutine(downloader.DownloadNotMD5(url, name, OnDownloaded));
            }
        }
        /// <summary>
        /// 初始化loading控件
        /// </summary>
        public void InitLoading()
        {
            // Needs left and right, which Init finds only when no default theme is set; that is
            // also the only case in which this coroutine is started.
            left_image = left.GetComponent<Image>();
            Left_title = TranformHelper.FindTransformWithName(left, "title").GetComponent<Text>();
            left_descript = TranformHelper.FindTransformWithName(left, "descript").GetComponent<Text>();
            right_image = right.GetComponent<Image>();
            right_title = TranformHelper.FindTransformWithName(right, "title").GetComponent<Text>();
            right_descript = TranformHelper.FindTransformWithName(right, "descript").GetComponent<Text>();

            // Zero alpha hides each image until a sprite is assigned to it.
            left_image.color = new Color(1, 1, 1, 0);
            right_image.color = new Color(1, 1, 1, 0);

            Left_title.text = string.Empty;
            left_descript.text = string.Empty;
            right_title.text = string.Empty;
            right_descript.text = string.Empty;
        }
        /// <summary>
        /// 下载AssetBundle后的操作
        /// </summary>
        public void OnDownloaded(AssetsDownloader.Result result, UnityWebRequest www)
        {
            // On success the bytes become an AssetBundle, the panels are filled from it, and the
            // bundle is cached under the theme name that is not lower-cased. CreateLoadingDetail
            // downloads only after a cache miss, so the key is absent when it is added.
            if (result == AssetsDownloader.Result.Succeed)//下载成功
            {
                AssetBundle ab = AssetBundle.LoadFromMemory(www.downloadHandler.data);
                SetRemoteDetail(left_image, Left_title, left_descript, right_image, right_title, right_descript, ab);
                loadingDic.Add(theme.GetThemeNameNotVIP(), ab);
            }
            else//下载失败
            {
                // On failure the panels stay hidden and empty as InitLoading left them, and
                // nothing is cached, so the next entry tries the download again.
                Debug.LogError("Downloading fails!");
            }
        }


        /// <summary>
        /// Fills both panels from a downloaded or cached bundle, using the same asset names as the
        /// local branches. Unlike those branches, it parses the text asset's string form with
        /// LitJson here.
        /// </summary>
        private void SetRemoteDetail(Image left_image, Text left_title, Text left_descript, Image right_image, Text right_title, Text right_descript, AssetBundle assetBundle)
        {
            left_image.color = new Color(1, 1, 1, 1);
            right_image.color = new Color(1, 1, 1, 1);

            left_image.overrideSprite = assetBundle.LoadAsset<Sprite>("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__left");
            left_image.SetNativeSize();
            right_image.overrideSprite = assetBundle.LoadAsset<Sprite>("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__right");
            right_image.SetNativeSize();

            string detail = assetBundle.LoadAsset("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower() + "__text").ToString();
            Debug.Log("获取的str:"+ detail);
            JsonData detailJsonData = LitJson.JsonMapper.ToObject(detail);
            left_title.text = JsonUtil.GetString(detailJsonData, "loading_title_left");
            left_descript.text = JsonUtil.GetString(detailJsonData, "loading_text_left");
            right_title.text = JsonUtil.GetString(detailJsonData, "loading_title_right");
            right_descript.text = JsonUtil.GetString(detailJsonData, "loading_text_right");

            Debug.Log("下载   Left_title.text:" + Left_title.text + "   left_descript.text:" + left_descript.text + "    right_title.text:" + right_descript.text);
        }

        /// <summary>
        /// 创建中间的icon
        /// </summary>
        private void CreateMiddleIcon()
        {
            // The prefab path follows the theme's icon type; an icon type of "Small" loads
            // "home/prefabs/fab_small_icon".
            themeIconPrefabs = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_" + theme.IconType.ToLower() + "_icon");
            // Passing false keeps the prefab's local transform relative to middle instead of its
            // world placement, and the position is then zeroed to centre it.
            GameObject middle_icon = Instantiate(themeIconPrefabs, middle, false) as GameObject;
            SetThemeIcon(theme.GetIconName(), middle_icon.GetComponent<Image>(), theme);
            middle_icon.transform.localPosition = Vector3.zero;

            // Only the "small" icon type keeps full scale; every other type is shrunk to 0.8.
            if (theme.IconType == "small")
            {
                middle_icon.transform.localScale = Vector3.one;
            }
            else
            {
                middle_icon.transform.localScale = Vector3.one * 0.8f;
            }
        }
        /// <summary>
        /// 设置主题的icon
        /// </summary>
        private void SetThemeIcon(string path, Image image, Theme theme)
        {
            // Uses the icon sprite if it is already loaded; otherwise a DownLoadIcon component is
            // attached to the image to fetch it for this theme.
            if (LobbyResourcesLoader.IconLoader.Contains(theme.GetIconName()))
            {
                image.overrideSprite = LobbyResourcesLoader.IconLoader.GetSprite(path);
                image.sprite = LobbyResourcesLoader.IconLoader.GetSprite(path);
            }
            else
            {
                DownLoadIcon icon = image.gameObject.AddComponent<DownLoadIcon>();
                icon.StartDownload(theme);
            }
        }
        /// <summary>
        /// 初始化主题配置 & 解析资源
        /// </summary>
        void Awake()
        {
            // The scene name joins the lobby type and the theme; lobby type "classic" and theme
            // "Dragon" give "enter_classic_Dragon".
            GameConfig.SetCurScene("enter_" + LobbySceneManager.lobby_scene_type + "_" + Theme.CurrentThemeName);
            GameManager.Instance.SetSceneData();
            enter_Event = new UserEvent("loading");
            if (string.IsNullOrEmpty(GameConfig.default_theme))
            {
                // When a default theme is set, theme is assigned later in LoadByDefultTheme.
                theme = ThemeManager.GetInstance().GetThemeByName(Theme.CurrentThemeName);
            }

            // Init runs after theme is set, because CreateMiddleIcon and CreateLoadingDetail read
            // it.
            Init();
        }

        /// <summary>
        /// 开始加载
        /// </summary>
        IEnumerator Start()
        {
            //==========================Bundle==========================
            if (LobbyResourcesLoader.Loading != null && !LobbyResourcesLoader.Loading.IsFinished())
            {
                // Starts loading the lobby loading bundle without waiting for it;
                // CreateLoadingDetail is what waits until it finishes.
                StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_loading));
            }

            // Both branches load the same kinds of bundle but in different orders. The
            // default-theme branch also constructs theme, which the lines after it need.
            if (string.IsNullOrEmpty(GameConfig.default_theme))
            {
                yield return StartCoroutine(LoadByNoDefult());
            }
            else
            {
                yield return StartCoroutine(LoadByDefultTheme());
            }

            // The file check and the bundle key both use theme.
            if (FileUtils.IsFileExist("diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower()))
            {
                yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_aloneloading2theme, true, "diagram__diagram_" + theme.GetThemeNameNotVIP().ToLower()));
                // This assignment releases the wait in the local-file branch of
                // CreateLoadingDetail.
                loadingLoader = ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_aloneloading2theme);
            }
            // isReady is set before the lobby and icon bundles and the caches are cleared;
            // ExitThemeLoading loads the lobby and icon bundles again on the way back.
            isReady = true;
            ResourcesLoader.ClearAssetBundleLoader(BundleType.lobby_lobby);
            ResourcesLoader.ClearAssetBundleLoader(BundleType.lobby_icons);
            SlotsResourcesLoader.ClearCache();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        bool IsHaveJackpot(Theme theme)
        {
            // A theme counts as having a jackpot when it carries lobby jackpot info or its name
            // contains "VIP". This decides both the jackpot bundle load and the jackpot share in
            // GetPercentage.
            if (theme.LobbyJackpotInfo != null || theme.Name.Contains("VIP"))
            {
                return true;
            }
            else
                return false;
        }

        IEnumerator LoadByDefultTheme()
        {
            // Builds a Theme from the lower-cased default theme name and stores it both here and
            // in ThemeListBtnManager.theme, because the theme bundle load below reads the latter.
            theme = ThemeListBtnManager.theme = new Theme(1, GameConfig.default_theme.ToLower(), string.Empty, 1, string.Empty, string.Empty, null, 1, string.Empty);
            if (IsHaveJackpot(theme))
            {
                // Each load finishes before the next one starts, because every one is yielded on.
                yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_basejackpot));
            }
            yield return StartCoroutine(ResourcesLoader.LoadAllSeries());
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_gamebase));

            Debug.LogError("ThemeListBtnManager.theme = " + ThemeListBtnManager.theme.Name);
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_theme, true, ThemeListBtnManager.theme));

            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_base));
        }

        IEnumerator LoadByNoDefult()
        {

            // The theme bundle comes from ThemeListBtnManager.theme, while the jackpot check below
            // uses the theme found in Awake.
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_theme, true, ThemeListBtnManager.theme));
            yield return StartCoroutine(ResourcesLoader.LoadAllSeries());
            //Base只需加载一次
            if (SlotsResourcesLoader.BaseResourcesLoader == null || !SlotsResourcesLoader.BaseResourcesLoader.IsFinished())
            {
                yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_base));
            }
            if (IsHaveJackpot(theme))
            {
                yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.slots_basejackpot));
            }
        }

        // Update is called once per frame
        void Update()
        {
            // GetPercentage rises as loading goes on, so the bar's fill shrinks from full toward
            // empty.
            process.GetComponent<GameProcess>().process_Bar.fillAmount = 1 - GetPercentage();

            if (IsReady() && !isEntered)
            {
                Debug.Log("将要进入的主题名称：" + Theme.CurrentThemeName);
                // Elapsed seconds since construction, reported under the "EnterThemeLoading"
                // label.
                float time = (float)(TimeUtils.GetCurrentSeconds() - startLoadingTime);
                MessageSender.getInstance().LoadingTime("EnterThemeLoading", time);
                isEntered = true;                //预加载主题配置
                ThemeConfigPool.Instance.LoadThemeConfig();                //加载主题预制体  
                SlotsPrefabs.Init(SlotsResourcesLoader.BaseResourcesLoader);
                if (enter_Event != null)
                {
                    UserEventHandler.Instance.Send(enter_Event);
                }
                // Unity switches scenes at the end of the frame, so the clearing and collection
                // below still run in this frame.
                SceneManager.LoadScene("Theme");
                ResourcesLoader.ClearAssetBundleLoader(BundleType.lobby_aloneloading2theme);
                System.GC.Collect();
            }


        }
        /// <summary>
        /// Combines each loader's progress into one weighted value. Without a default theme, a
        /// finished base bundle leaves only theme progress; otherwise theme and base count half
        /// each, so theme 0.6 and base 0.4 give 0.3 + 0.2 = 0.5. With a default theme the weights
        /// are 0.4 for theme, 0.3 for base and 0.3 for game base. For a jackpot theme the total is
        /// scaled to 0.95 and jackpot progress adds 0.05, so 0.5 with the jackpot at 1 becomes
        /// 0.525 and a bar fill of 0.475.
        /// </summary>
        public float GetPercentage()
        {
            float percentage = 0f;
            if (string.IsNullOrEmpty(GameConfig.default_theme))
            {
                if (SlotsResourcesLoader.BaseResourcesLoader != null && SlotsResourcesLoader.BaseResourcesLoader.IsFinished())
                {
                    if (SlotsResourcesLoader.ThemeResourcesLoader != null)
                    {
                        percentage += SlotsResourcesLoader.ThemeResourcesLoader.GetPercentage();
                    }
                }
                else
                {
                    if (SlotsResourcesLoader.ThemeResourcesLoader != null)
                    {
                        percentage += SlotsResourcesLoader.ThemeResourcesLoader.GetPercentage() * 0.5f;
                    }
                    if (SlotsResourcesLoader.BaseResourcesLoader != null)
                    {
                        percentage += SlotsResourcesLoader.BaseResourcesLoader.GetPercentage() * 0.5f;
                    }
                }
            }
            else
            {
                if (SlotsResourcesLoader.ThemeResourcesLoader != null)
                {
                    percentage += SlotsResourcesLoader.ThemeResourcesLoader.GetPercentage() * 0.4f;
                }
                if (SlotsResourcesLoader.BaseResourcesLoader != null)
                {
                    percentage += SlotsResourcesLoader.BaseResourcesLoader.GetPercentage() * 0.3f;
                }
                if (LobbyResourcesLoader.GameBase != null)
                {
                    percentage += LobbyResourcesLoader.GameBase.GetPercentage() * 0.3f;
                }
            }

            if (IsHaveJackpot(theme))
            {
                if (SlotsResourcesLoader.BaseJackpotLoader != null)
                {
                    percentage = percentage * 0.95f + SlotsResourcesLoader.BaseJackpotLoader.GetPercentage() * 0.05f;
                }
                else
                {
                    percentage *= 0.95f;
                }
            }

            return percentage;
        }

        public bool IsReady()
        {
            // All three must hold: Start has finished its loads, the user flag cleared in Init is
            // true again, and the server has accepted the enter-theme request.
            return isReady && GameManager.Instance.isUserReady && isThemeReceive;
        }

        private void EnterThemeResponse(ReceiveMessage message)
        {
            // Code 0 stores the session data and marks the theme received. Code 100020 resends the
            // request with ThemeListBtnManager.theme's name. Any other code only logs, leaving
            // IsReady false.
            if (message.Code == 0)
            {
                ThemeSession.Instance.UpdateSessionData(message.Data);
                isThemeReceive = true;
            }
            else if (message.Code == 100020)
            {
                MessageSender.getInstance().EnterTheme(ThemeListBtnManager.theme.Name, ThemeType);
            }
            else
            {
                Debug.LogError("Enter Theme Message Error!");
            }
        }
    }
}
