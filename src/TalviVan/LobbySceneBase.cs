/*
 * Builds the shared parts of a lobby screen. Start reads the lobby jackpot JSON into a dictionary
 * keyed by theme name and loads the icon, download and coming-soon prefabs for the three icon
 * sizes, plus the page dot prefab. It then calls the virtual InitLobbyBase so subclasses can lay
 * out their page. Subclasses use the protected helpers: SetJackpotData attaches jackpot records to
 * themes, and CreateIconGroup places one group object per ThemeGroup centred on a table and adds
 * jackpot counters to it. GetTotalPage, InitPoint and UpdatePoint size and move the page indicator
 * dots.
 */
using LitJson;
using EvleRio;
using EvviRex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class LobbySceneBase : MonoBehaviour
    {

        /// <summary>
        /// Never assigned in this class, so a subclass sets it before calling SetThemeParentPosX.
        /// </summary>
        protected Transform themeParent;

        public bool isIconReady = false;
        public bool isVIPIconReady = false;
        public int icon_list_width { get; protected set; }

        /// <summary>
        /// Icon prefabs keyed by ICON_TYPE_SMALL, ICON_TYPE_MIDDLE and ICON_TYPE_BIG. Start fills
        /// this table and the download and coming-soon tables below, and all three are handed to
        /// each LobbyThemeGroup.InitIcon.
        /// </summary>
        Dictionary<string, GameObject> themeIconPrefabs;

        Dictionary<string, GameObject> themeDownLoadPrefabs;

        Dictionary<string, GameObject> themeComingSoonPrefabs;

        /// <summary>
        /// Jackpot records keyed by the themeName field of each jackpot_list entry, built in Start
        /// and read by SetJackpotData.
        /// </summary>
        Dictionary<string, LobbyJackpotData> lobbyJackpotDic;

        /// <summary>
        /// Dot transforms created by InitPoint, where index i is page i; UpdatePoint reads their
        /// positions.
        /// </summary>
        List<Transform> pageIndicators = new List<Transform>();

        /// <summary>
        /// Dot prefab loaded in Start, cloned once per page and once more for the moving marker.
        /// </summary>
        GameObject pointObj;

        /// <summary>
        /// Never assigned in this class; a subclass sets it as the parent for the dots InitPoint
        /// creates.
        /// </summary>
        protected Transform pointParent;

        private void Init()
        {
        }

        private void Awake()
        {
            Init();
        }

        private void Start()
        {
            // The jackpot dictionary is built first, so it exists before subclass layout in
            // InitLobbyBase can call SetJackpotData.
            var jsonData = LobbyResourcesLoader.BaseResourcesLoader.GetJsonData("home__lobby_jackpot");
            lobbyJackpotDic = this.GetJackpotDic(JsonUtil.GetJsonData(jsonData, "jackpot_list"));
            var chips_text = TranformHelper.FindTransformWithName(transform, "chips_text");
            // Reuses an AddUserCoins already on chips_text instead of adding a second one;
            // InitLobbyBase writes the coin label through this reference.
            if (!chips_text.GetComponent<AddUserCoins>())
            {
                add_user_coins = chips_text.gameObject.AddComponent<AddUserCoins>();
            }
            else
            {
                add_user_coins = chips_text.GetComponent<AddUserCoins>();
            }
            themeIconPrefabs = new Dictionary<string, GameObject>();
            themeDownLoadPrefabs = new Dictionary<string, GameObject>();
            themeComingSoonPrefabs = new Dictionary<string, GameObject>();
            // The three size constants are the keys that LobbyThemeGroup.InitIcon receives in each
            // of the three tables.
            themeIconPrefabs.Add(ICON_TYPE_SMALL, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_small_icon"));
            themeIconPrefabs.Add(ICON_TYPE_MIDDLE, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_middle_icon"));
            themeIconPrefabs.Add(ICON_TYPE_BIG, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_big_icon"));
            themeDownLoadPrefabs.Add(ICON_TYPE_SMALL, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_download_small"));
            themeDownLoadPrefabs.Add(ICON_TYPE_MIDDLE, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_download_middle"));
            themeDownLoadPrefabs.Add(ICON_TYPE_BIG, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_download_big"));
            themeComingSoonPrefabs.Add(ICON_TYPE_SMALL, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home__prefabs__fab_comingsoon_small"));
            themeComingSoonPrefabs.Add(ICON_TYPE_MIDDLE, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home__prefabs__fab_comingsoon_middle"));
            themeComingSoonPrefabs.Add(ICON_TYPE_BIG, LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home__prefabs__fab_comingsoon_big"));
            pointObj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_point");
            ProductPromotion.GetInstance().InitProduct();
            // Called last, so overrides can rely on the prefab tables, pointObj, the jackpot
            // dictionary and add_user_coins already being set.
            InitLobbyBase();
        }

        /// <summary>
        /// Turns the jackpot_list JSON array into a dictionary keyed by themeName. An empty array
        /// yields an empty dictionary, and Dictionary.Add throws ArgumentException if two entries
        /// share a themeName.
        /// </summary>
        private Dictionary<string, LobbyJackpotData> GetJackpotDic(JsonData jsonData)
        {
            var dic = new Dictionary<string, LobbyJackpotData>();
            for (int i = 0; i < jsonData.Count; i++)
            {
                dic.Add(JsonUtil.GetString(jsonData[i], "themeName"), new LobbyJackpotData(jsonData[i]));
            }
            return dic;
        }

        /// <summary>
        /// Starts the lobby particles for this object's name and shows the user's current coins; an
        /// override that skips the base call leaves both undone.
        /// </summary>
        protected virtual void InitLobbyBase()
        {
            Common.MonoSingleton<ParticleManager>.Instance.InitLobbySceneParticle(base.transform.name);
            add_user_coins.SetLabelCoins(UserData.user.GetCoins());   
        }

        /// <summary>
        /// Estimates the page count as the list width divided by one page's width, where a page is
        /// three small icons with separators plus half a small icon. Adding 0.5 before truncating
        /// rounds to the nearest whole page. With separator 44 the page width is (236 + 44) * 3 +
        /// 118 = 958. Width 2000 gives 2.09 + 0.5, truncated to 2, and width 2500 gives 2.61 + 0.5,
        /// truncated to 3.
        /// </summary>
        protected int GetTotalPage(int width, int SPERATOR_WIDTH)
        {
            var icon_page_width = (SMALL_WIDTH + SPERATOR_WIDTH) * 3 + SMALL_WIDTH / 2;

            return (int)((((float)width) / icon_page_width) + 0.5f);
        }

        protected void InitPoint(int totalPage)
        {
            Debug.Log("totalPage:" + totalPage);
            // At least one dot is made, so pageIndicators[0] is always present when the marker is
            // placed below.
            if (totalPage <= 0) totalPage = 1;
            pageIndicators.Clear();
            // Dots are POINT_SPACE apart and roughly centred on pointParent using integer
            // division. For 3 pages, pointStartX is -75 / 2 = -37, so the dots sit at x = -12, 13
            // and 38.
            int pointStartX = -POINT_SPACE * totalPage / 2;
            for (int i = 0; i < totalPage; i++)
            {
                // Passing false keeps the prefab's local layout under pointParent instead of
                // preserving world position.
                var obj = Instantiate(pointObj, pointParent, false);
                var t = obj.transform;
                t.name = i.ToString();
                var sprite = LobbyResourcesLoader.BaseResourcesLoader.GetSprite("home/graphics/yuan");
                t.GetComponent<Image>().overrideSprite = sprite;
                t.localPosition = new Vector3(pointStartX + (i + 1) * POINT_SPACE, 0);
                pageIndicators.Add(t);
            }

            // The marker is one more clone with the yuan1 sprite. It is stored in tran, starts on
            // the first dot and is later moved by UpdatePoint.
            var pointTran = Instantiate(pointObj, pointParent, false);
            tran = pointTran.transform;
            tran.name = "point";
            var point_sprite = LobbyResourcesLoader.BaseResourcesLoader.GetSprite("home/graphics/yuan1");
            tran.GetComponent<Image>().overrideSprite = point_sprite;
            tran.localPosition = pageIndicators[0].localPosition;
        }

        protected void SetThemeParentPosX(float themeListX)
        {
            // An x of zero leaves themeParent where it is; any other value replaces only x and
            // keeps y and z.
            if (themeListX != 0)
            {
                themeParent.localPosition = new Vector3(themeListX, themeParent.localPosition.y, themeParent.localPosition.z);
            }
        }

        #region 创建IconGroup
        /// <summary>
        /// These type strings are the keys of the three prefab tables built in Start.
        /// </summary>
        public const string ICON_TYPE_BIG = "big";
        public const string ICON_TYPE_MIDDLE = "middle";
        public const string ICON_TYPE_SMALL = "small";
        public const int SMALL_WIDTH = 236;
        public const int MIDDLE_WIDTH = 236;
        public const int BIG_WIDTH = 541;
        public const int BIG_HEIGHT = 490;
        public const int MIDDLE_HEIGHT = 490;
        public const int SMALL_HEIGHT = 219;
        public const int SPERATOR_HEIGHT = 44;
        public const int SMALL_OFFSET_Y = 10;
        public const int OFFSET_Y = -70;
        public const int OFFSET_X = 20;
        const int DOWN_LOAD_OFFSET_X = 30;
        const int DOWN_LOAD_OFFSET_Y = 35;
        const float VIP_ICON_STARTY = 50f;

        public const int POINT_SPACE = 25;

        public const int SMALL_POSITION_CONFIG = -150;

        public const int Empty_ID = 2000;


        /// <summary>
        /// Sums start_X, the widths of the first num groups and a separator after each, then
        /// removes the last separator so separators fall only between groups. With start_X 0,
        /// widths 541 and 236 and separator 44, the result is 0 + 541 + 44 + 236 + 44 - 44 = 821.
        /// With num 0 the result is start_X - SPERATOR_WIDTH, and a num above the list length
        /// throws.
        /// </summary>
        protected int GetIconGroupListWidth(List<ThemeGroup> themeGroups, int num, int SPERATOR_WIDTH, int start_X)
        {
            if (num > themeGroups.Count)
            {
                throw (new System.Exception("计算长度不能超过主题数组长度! "));
            }
            int groupWidth = start_X;
            for (int i = 0; i < num; i++)
            {
                ThemeGroup themeGroup = themeGroups[i];
                groupWidth += themeGroup.GetGroupWidth();
                groupWidth += SPERATOR_WIDTH;
            }
            return (groupWidth - SPERATOR_WIDTH);
        }

        /// <summary>
        /// For each ThemeGroup, clones the group prefab under table, sets its RectTransform width
        /// to the group width and builds its icons. It then positions the group from the widths of
        /// the groups before it and adds jackpot counters. Themes get counters only if
        /// SetJackpotData ran on them beforehand.
        /// </summary>
        protected void CreateIconGroup(GameObject table, List<Theme> themes, List<ThemeGroup> themeGroupList, int sperator_width, int startX, int offset_Y)
        {
            // The full row width is computed once, so every group is offset against the same
            // centre.
            int totalWidth = GetIconGroupListWidth(themeGroupList, themeGroupList.Count, sperator_width, startX);
            for (int i = 0; i < themeGroupList.Count; i++)
            {
                GameObject group = GameObject.Instantiate(LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_themegroup"), table.transform, false);
                group.name = "theme_group_" + i;
                LobbyThemeGroup themeGroup = group.AddComponent<LobbyThemeGroup>(); 
                themeGroup.SetGroup(themeGroupList[i]);
                var size = group.GetComponent<RectTransform>().sizeDelta;
                // Only the width changes; the prefab's height is kept.
                group.GetComponent<RectTransform>().sizeDelta = new Vector2(themeGroup.group.GetGroupWidth(), size.y);
                themeGroup.InitIcon(themeIconPrefabs, themeDownLoadPrefabs, themeComingSoonPrefabs, sperator_width);
                // Width of groups 0 to i-1 with their separators, used as the left offset of group
                // i.
                int groupWidthOffset = GetIconGroupListWidth(themeGroupList, i, sperator_width, startX);
                Vector3 groupPosition = GetGroupPosition(totalWidth, groupWidthOffset, themeGroup, i, sperator_width, startX, offset_Y);
                group.GetComponent<RectTransform>().anchoredPosition = groupPosition;
                CreateJackpot(themeGroup);
            }
        }

        /// <summary>
        /// Returns a group's centre as -total_width/2 + width + startX + half the group's own
        /// width, at height offset_Y. The offset for group i+1 exceeds the offset for group i by
        /// group i's width plus one separator. For widths 541 and 236 with separator 44, the two
        /// centres end up 433 apart.
        /// </summary>
        private Vector3 GetGroupPosition(int total_width, int width, LobbyThemeGroup themeGroup, int n, int SPERATOR_WIDTH, int startX, int offset_Y)
        {
            width += startX;
            width += themeGroup.group.GetGroupWidth() / 2;

            return new Vector3(-total_width / 2 + width, offset_Y, 0);
        }
        #endregion

        /// <summary>
        /// Copies jackpot records onto themes whose name is in the dictionary and leaves other
        /// themes unchanged. It must run before CreateIconGroup, because CreateJackpot skips themes
        /// whose LobbyJackpotData is null.
        /// </summary>
        protected void SetJackpotData(List<Theme> themeList)
        {
            foreach (var theme in themeList)
            {
                if (lobbyJackpotDic.ContainsKey(theme.GetThemeName()))
                {
                    theme.SetLobbyJackpotData(lobbyJackpotDic[theme.GetThemeName()]);
                }
            }
        }

        #region 创建Jackpot
        /// <summary>
        /// For each theme in the group that has jackpot data, clones the prefab for its prefabType
        /// under the group object, fills its counters and recolours its stars.
        /// </summary>
        private void CreateJackpot(LobbyThemeGroup themeGroup)
        {
            foreach (var theme in themeGroup.group.themes)
            {
                if (theme.LobbyJackpotData == null) continue;
                var jackpot = GetLobbyJackpot(theme.LobbyJackpotData.prefabType);
                // GetLobbyJackpot returns null for lightning_link_left, so that theme gets no
                // object of its own.
                if (jackpot != null)
                {
                    var jackpotObj = Instantiate(jackpot, themeGroup.transform);
                    SetJackpotData(theme, jackpotObj, themeGroup);
                    SetJackpotStar(theme.LobbyJackpotData.jackpotColor, jackpotObj);
                }
            }
        }

        /// <summary>
        /// Both star children are looked up by name, and SetStarImage ignores one that is missing.
        /// </summary>
        private void SetJackpotStar(string jackpotColor, GameObject jackpotObj)
        {
            var starLeft = TranformHelper.FindTransformWithName(jackpotObj.transform, "star_left");
            var starRight = TranformHelper.FindTransformWithName(jackpotObj.transform, "star_right");
            SetStarImage(starLeft, jackpotColor);
            SetStarImage(starRight, jackpotColor);
        }

        /// <summary>
        /// Picks sprites by colour name: home__graphics__jackpot_&lt;colour&gt;_star_no for the
        /// star and the _star variant for its star_up child. The child then gets a StarsTwinkle,
        /// which starts fading. Only the star itself is null-checked.
        /// </summary>
        private void SetStarImage(Transform star, string jackpotColor)
        {
            if (star == null) return;
            star.GetComponent<Image>().overrideSprite = LobbyResourcesLoader.BaseResourcesLoader.GetSprite("home__graphics__jackpot_" + jackpotColor + "_star_no");
            var starUp = TranformHelper.FindTransformWithName(star, "star_up");
            starUp.GetComponent<Image>().overrideSprite = LobbyResourcesLoader.BaseResourcesLoader.GetSprite("home__graphics__jackpot_" + jackpotColor + "_star");
            var twink = starUp.gameObject.AddComponent<StarsTwinkle>();
            twink.FadeStar();
        }



        /// <summary>
        /// Maps a prefabType to the prefab home__prefabs__fab_&lt;type&gt;. It returns null for
        /// lightning_link_left because the lightning_link_right prefab also shows the left theme's
        /// values, through SetLightningLinkJackpot.
        /// </summary>
        private GameObject GetLobbyJackpot(string type)
        {
            if (type == "lightning_link_left")
            {
                return null;
            }
            return LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home__prefabs__fab_" + type);
        }

        /// <summary>
        /// Fills counters by prefab type: middle_1 and big_1 have one, middle_4 has four, and
        /// lightning_link_right fills the shared pair. Any other type keeps the cloned prefab with
        /// no counters attached.
        /// </summary>
        private void SetJackpotData(Theme theme, GameObject jackpot, LobbyThemeGroup themeGroup)
        {
            if (theme.LobbyJackpotData.prefabType == "middle_1" || theme.LobbyJackpotData.prefabType == "big_1")
            {
                SetMiddleOneJackpot(jackpot, themeGroup, theme);
            }
            else if (theme.LobbyJackpotData.prefabType == "middle_4")
            {
                SetMiddleFourJackpot(jackpot, themeGroup, theme);
            }
            else if (theme.LobbyJackpotData.prefabType == "lightning_link_right")
            {
                SetLightningLinkJackpot(jackpot, themeGroup);
            }
        }

        /// <summary>
        /// Attaches a LobbyJackpot to the jackpot_1 text, seeded with the base and increase for the
        /// theme's jackpot_1 key.
        /// </summary>
        private void SetMiddleOneJackpot(GameObject jackpot, LobbyThemeGroup themeGroup, Theme theme)
        {
            var jackpotText_1 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_1").GetComponent<Text>();
            var jackpotBase_1 = GetJackpotBase(theme.LobbyJackpotData.jackpot_1, theme);
            var jackpotIncreat_1 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_1, theme);
            var lobbyJackpot_1 = jackpotText_1.gameObject.AddComponent<LobbyJackpot>();
            lobbyJackpot_1.InitLobbyJackpot(jackpotBase_1, jackpotIncreat_1);
        }

        /// <summary>
        /// Same steps as SetMiddleOneJackpot, repeated for jackpot_1 to jackpot_4, with each text
        /// paired with the matching key in the theme's data.
        /// </summary>
        private void SetMiddleFourJackpot(GameObject jackpot, LobbyThemeGroup themeGroup, Theme theme)
        {
            var jackpotText_1 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_1").GetComponent<Text>();
            var jackpotBase_1 = GetJackpotBase(theme.LobbyJackpotData.jackpot_1, theme);
            var jackpotIncreat_1 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_1, theme);
            var lobbyJackpot_1 = jackpotText_1.gameObject.AddComponent<LobbyJackpot>();
            lobbyJackpot_1.InitLobbyJackpot(jackpotBase_1, jackpotIncreat_1);

            var jackpotText_2 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_2").GetComponent<Text>();
            var jackpotBase_2 = GetJackpotBase(theme.LobbyJackpotData.jackpot_2, theme);
            var jackpotIncreat_2 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_2, theme);
            var lobbyJackpot_2 = jackpotText_2.gameObject.AddComponent<LobbyJackpot>();
            lobbyJackpot_2.InitLobbyJackpot(jackpotBase_2, jackpotIncreat_2);

            var jackpotText_3 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_3").GetComponent<Text>();
            var jackpotBase_3 = GetJackpotBase(theme.LobbyJackpotData.jackpot_3, theme);
            var jackpotIncreat_3 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_3, theme);
            var lobbyJackpot_3 = jackpotText_3.gameObject.AddComponent<LobbyJackpot>();
            lobbyJackpot_3.InitLobbyJackpot(jackpotBase_3, jackpotIncreat_3);

            var jackpotText_4 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_4").GetComponent<Text>();
            var jackpotBase_4 = GetJackpotBase(theme.LobbyJackpotData.jackpot_4, theme);
            var jackpotIncreat_4 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_4, theme);
            var lobbyJackpot_4 = jackpotText_4.gameObject.AddComponent<LobbyJackpot>();
            lobbyJackpot_4.InitLobbyJackpot(jackpotBase_4, jackpotIncreat_4);
        }

        /// <summary>
        /// Walks every theme in the group, because the single lightning prefab shows values from
        /// both sides. The lightning_link_left theme fills jackpot_1 from its jackpot_1 key and
        /// jackpot_left from its jackpot_2 key. Every other theme, the right one included, fills
        /// jackpot_right from its jackpot_2 key.
        /// </summary>
        private void SetLightningLinkJackpot(GameObject jackpot, LobbyThemeGroup themeGroup)
        {
            for (int gameIndex = 0; gameIndex < themeGroup.group.themes.Count; ++gameIndex)
            {
                var theme = themeGroup.group.themes[gameIndex];
                if (theme.LobbyJackpotData.prefabType == "lightning_link_left")
                {
                    var jackpotText_1 = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_1").GetComponent<Text>();
                    var jackpotBase_1 = GetJackpotBase(theme.LobbyJackpotData.jackpot_1, theme);
                    var jackpotIncreat_1 = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_1, theme);
                    var lobbyJackpot_1 = jackpotText_1.gameObject.AddComponent<LobbyJackpot>();
                    lobbyJackpot_1.InitLobbyJackpot(jackpotBase_1, jackpotIncreat_1);

                    var jackpotText_left = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_left").GetComponent<Text>();
                    var jackpotBase_left = GetJackpotBase(theme.LobbyJackpotData.jackpot_2, theme);
                    var jackpotIncreat_left = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_2, theme);
                    var lobbyJackpot_left = jackpotText_left.gameObject.AddComponent<LobbyJackpot>();
                    lobbyJackpot_left.InitLobbyJackpot(jackpotBase_left, jackpotIncreat_left);
                }
                else
                {
                    var jackpotText_right = TranformHelper.FindTransformWithName(jackpot.transform, "jackpot_right").GetComponent<Text>();
                    var jackpotBase_right = GetJackpotBase(theme.LobbyJackpotData.jackpot_2, theme);
                    var jackpotIncreat_right = GetJackpotIncreat(theme.LobbyJackpotData.jackpot_2, theme);
                    var lobbyJackpot_right = jackpotText_right.gameObject.AddComponent<LobbyJackpot>();
                    lobbyJackpot_right.InitLobbyJackpot(jackpotBase_right, jackpotIncreat_right);
                }
            }
        }

        /// <summary>
        /// Reads the base value from LobbyJackpotInfo, not LobbyJackpotData, and returns 0 when the
        /// theme has no info.
        /// </summary>
        private long GetJackpotBase(string jackpotStr, Theme theme)
        {
            if (theme.LobbyJackpotInfo != null)
            {
                return theme.LobbyJackpotInfo.GetJackpotBase(jackpotStr);
            }
            return 0;
        }

        /// <summary>
        /// Same lookup for the increase amount, which is also 0 without info.
        /// </summary>
        private long GetJackpotIncreat(string jackpotStr, Theme theme)
        {
            if (theme.LobbyJackpotInfo != null)
            {
                return theme.LobbyJackpotInfo.GetJackpotIncreased(jackpotStr);
            }
            return 0;
        }


        #endregion

        /// <summary>
        /// The base version returns page 1 for any input; subclasses may override it.
        /// </summary>
        protected virtual int GetCurrentPageIndex(int SPERATOR_WIDTH, string sceneType)
        {
            return 1;
        }

        /// <summary>
        /// Moves the marker onto the dot for currentPage. It does nothing before InitPoint has made
        /// the marker, or when currentPage is at or past the dot count.
        /// </summary>
        protected void UpdatePoint(int currentPage)
        {
            if (tran != null)
            {
                if (currentPage < pageIndicators.Count)
                {
                    tran.localPosition = pageIndicators[currentPage].localPosition;
                }
            }
        }
        /// <summary>
        /// The moving marker created by InitPoint.
        /// </summary>
        protected Transform tran;

        /// <summary>
        /// Coin label component, found or added in Start.
        /// </summary>
        public AddUserCoins add_user_coins;
    }


}
