/*
 * Keeps the process-wide catalog of slot themes and starts a theme. ThemeGroup pairs an id and a
 * theme list with a group type, and maps that type to a pixel width. ThemeManager is a lazily
 * created singleton. It holds the normal and VIP theme lists and their grouped forms, resolves
 * names to themes and series, and builds names from GameConfig.default_theme or the current
 * ThemeListBtnManager theme. EnterTheme records the entry source, stores the theme as current,
 * sets Theme.CurrentThemeName, sends a user event and loads the Loading_theme scene.
 */
using System;
using System.Collections.Generic;
using TalviVan;
using UnityEngine;

namespace EvleRio
{
    public  class ThemeGroup
    {
        /// <summary>
        /// Widths in pixels returned by GetGroupWidth: SMALL and MIDDLE share 236, and BIG and
        /// LIGHTNING_LINK share 524.
        /// </summary>
        public const int SMALL_WIDTH = 236;
        public const int MIDDLE_WIDTH = 236;
        public const int BIG_WIDTH = 524;
        public const int LIGHTNING_LINK_WIDTH = 524;
        public int id { get; private set; }
        public List<Theme> themes { get; private set; }
        public ThemeGroupType type { get; private set; }

        public ThemeGroup(int id, List<Theme> themes, ThemeGroupType type)
        {
            this.id = id;
            this.themes = themes;
            this.type = type;
        }
        /// <summary>
        /// Maps the group type to its width constant. Any type other than the four handled values
        /// logs an error and yields 0.
        /// </summary>
        public int GetGroupWidth()
        {
            if (type == ThemeGroupType.SMALL)
            {
                return SMALL_WIDTH;
            }
            else if (type == ThemeGroupType.BIG)
            {
                return BIG_WIDTH;
            }
            else if (type == ThemeGroupType.MIDDLE)
            {
                return MIDDLE_WIDTH;
            }
            else if (type == ThemeGroupType.LIGHTNING_LINK)
            {
                return LIGHTNING_LINK_WIDTH;
            }
            Debug.LogError("Type Error :" + type);
            return 0;
        }

    }
    public class ThemeManager
    {
        /// <summary>
        /// The flat lists start empty. The group lists stay null until SetGroupingNormalList or
        /// SetGroupingVipList runs, so the group getters return null before then.
        /// </summary>
        private List<Theme> normalList;
        private List<Theme> vipList;
        private List<ThemeGroup> normalGroupList;
        private List<ThemeGroup> vipGroupList;
        /// <summary>
        /// Theme names in the LightningLink series; GetThmemSeries matches them exactly and
        /// case-sensitively.
        /// </summary>
        private List<string> _lightningLinkThemeList = new List<string> { "beyondoasis", "liondance" };
        private static ThemeManager self;

        public enum EnterThemeType
        {
            LobbyButton = 0,
            PromotionBar,
            Inobx,
            DefaultTheme
        }
        /// <summary>
        /// Holds the entry source given to the most recent EnterTheme call.
        /// </summary>
        public EnterThemeType enterThemeType { get; private set; }
 
        private ThemeManager()
        {
            normalList = new List<Theme>();
            vipList = new List<Theme>();
        }

        public ThmemSerieType GetThmemSeries(string themeName)
        {
            ThmemSerieType serie = ThmemSerieType.Normal;
            if (_lightningLinkThemeList.Contains(themeName))
            {
                serie = ThmemSerieType.LightningLink;
            }
            return serie;
        }

        /// <summary>
        /// A null or empty name logs an error and gives BundleType.none, and so does a normal
        /// theme. A LightningLink name such as liondance gives slots_baselightninglink.
        /// </summary>
        public BundleType GetThmemSeriesBundleType(string themeName)
        {
            if (string.IsNullOrEmpty(themeName))
            {
                Debug.LogError("注意:主题名字为空，1.如果是清除的时候要注意顺序,否则造成主题系列资源清除不干净.2.如果是加载时，请检查逻辑");
                return BundleType.none;
            }
            ThmemSerieType serie = GetThmemSeries(themeName);
            BundleType bundle = BundleType.none;
            if (serie == ThmemSerieType.Normal)
            {
                return bundle;
            }
            switch (serie)
            {
                case ThmemSerieType.LightningLink:
                    return BundleType.slots_baselightninglink;
                case ThmemSerieType.Normal:
                default:
                    break;
            }
            return bundle;
        }

        /// <summary>
        /// Created on the first call; later calls return the same instance, so all callers share
        /// its lists.
        /// </summary>
        public static ThemeManager GetInstance()
        {
            if(self == null)
            {
                self = new ThemeManager();
            }
            return self;
        }
        public void AddNormal(Theme theme)
        {
            normalList.Add(theme);
        }

        public void AddVip(Theme theme)
        {
            vipList.Add(theme);
        }

        /// <summary>
        /// Stores the caller's list by reference, so later changes to that list, and Clear() here,
        /// act on the same object.
        /// </summary>
        public void SetNormalList(List<Theme> list)
        {
            normalList = list;
        }

        public void SetVipList(List<Theme> list)
        {
            vipList = list;
        }
        public void SetGroupingNormalList(List<ThemeGroup> themeGroups)
        {
            normalGroupList = themeGroups;
        }
        public void SetGroupingVipList(List<ThemeGroup> themeGroups)
        {
            vipGroupList = themeGroups;
        }
        public List<ThemeGroup> GetNormalThemeGroups()
        {
            return normalGroupList;
        }

        public List<ThemeGroup> GetVipThemeGroups()
        {
            return vipGroupList;
        }
        public List<Theme> GetNormalList()
        {
            return normalList;
        }

        public List<Theme> GetVipList()
        {
            return vipList;
        }

        /// <summary>
        /// Builds a new list on each call, normal themes first and then VIP; editing it leaves the
        /// stored lists unchanged.
        /// </summary>
        public List<Theme> GetAll()
        {
            List<Theme> all = new List<Theme>();
            all.AddRange(normalList);
            all.AddRange(vipList);
            return all;
        }

        /// <summary>
        /// Matches case-insensitively by lowercasing both sides. The normal list is searched first,
        /// so a name in both lists resolves to the normal theme; no match returns null.
        /// </summary>
        public Theme GetThemeByName(string name)
        {
            foreach(var theme in normalList)
            {
                if(theme.Name.ToLower()==name.ToLower())
                {
                    return theme;
                }
            }

            foreach(var theme in vipList)
            {
                if (theme.Name.ToLower()==name.ToLower())
                {
                    return theme;
                }
            }

            return null;
        }

        public List<Theme> GetNormalIconThemeList()
        {
            return ThemeUtils.ValidateThemes(GetNormalList());
        }

        public List<Theme> GetVipIconThemeList()
        {
            return ThemeUtils.ValidateThemes(GetVipList());
        }

        /// <summary>
        /// A non-empty GameConfig.default_theme overrides the current theme. If it contains the
        /// uppercase text VIP, everything from its last V onward is removed, so abcVIP becomes abc;
        /// otherwise it is returned as is.
        /// </summary>
        public string GetThemeNameNotVIP()
        {
            if (string.IsNullOrEmpty(GameConfig.default_theme))
            {
                return ThemeListBtnManager.theme.GetThemeNameNotVIP();
            }
            else
            {
                string themeName;
                if (GameConfig.default_theme.Contains("VIP"))
                {
                    themeName = GameConfig.default_theme.Remove(GameConfig.default_theme.LastIndexOf("V"));
                }
                else
                {
                    themeName = GameConfig.default_theme;
                }
                return themeName;
            }
        }
        /// <summary>
        /// Uses the same override rule as GetThemeNameNotVIP, but returns the default theme name
        /// with its VIP suffix kept.
        /// </summary>
        public string GetThemeName()
        {
            if (string.IsNullOrEmpty(GameConfig.default_theme))
            {
                return ThemeListBtnManager.theme.GetThemeName();
            }
            else
            {
                return GameConfig.default_theme;
            }
        }
        /// <summary>
        /// 返回主题资源名称，而这个名称是拼接之后生成的小写文件名，例如：slots/dollarkingxlvip_doublevip
        /// </summary>
        public string GetThemeResourcesName()
        {
            // Built from the non-VIP name, so a default theme of abcVIP gives slots/abc.
            return "slots/" + GetThemeNameNotVIP().ToLower();
        }

        public void EnterTheme(string themeName,EnterThemeType enterThemeType)
        {
            // Looks in both lists, with the case and precedence rules of GetThemeByName.
            Theme theme = GetThemeByName(themeName);
            EnterTheme(theme, enterThemeType);
        }

        public void EnterTheme(Theme theme,EnterThemeType enterThemeType)
        {
            // The entry type, the current theme and CurrentThemeName are all set before LoadScene;
            // PlayingScene.Awake reads CurrentThemeName to build its scene key.
            this.enterThemeType = enterThemeType;
            ThemeListBtnManager.theme = theme;
            // A name containing _vip keeps only the text before its first underscore, so abc_vip
            // becomes abc.
            if (theme.GetThemeName().Contains("_vip"))
            {
                EvleRio.Theme.CurrentThemeName = theme.GetThemeName().Split('_')[0];
            }
            else
            {
                EvleRio.Theme.CurrentThemeName = theme.GetThemeName();
            }
            PlatformHelper.GetPlatformHelper().SetUserEvent(UserData.user.GetUserID().ToString(), EventParam.THEME_ENTER);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading_theme");
        }

        /// <summary>
        /// Empties the flat lists in place; the group lists and enterThemeType are left as they
        /// are.
        /// </summary>
        public void Clear()
        {
            normalList.Clear();
            vipList.Clear();
        }
    }
}
