using System.Collections;
using System.Collections.Generic;
using EvleRio;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// A lobby room, on the room's background prefab: the theme icons of the room (normal or High
    /// Roller, as LobbySceneManager.lobby_scene_type says) in one row on "theme_list" that scrolls by
    /// pages, with a dot for each page on "point_list". The row keeps its place across visits.
    /// The normal room shows the pending rewards, then the daily bonus wheel while the player has free wheel spins.
    /// </summary>
    public class LobbyScene : LobbySceneBase
    {
        private const int SPERATOR_WIDTH = 44;

        private string sceneType;

        protected override void InitLobbyBase()
        {
            base.InitLobbyBase();
            sceneType = LobbySceneManager.lobby_scene_type;
            themeParent = TranformHelper.FindTransformWithName(transform, "theme_list");
            pointParent = TranformHelper.FindTransformWithName(transform, "point_list");
            bool vip = sceneType == "vip";
            List<Theme> themes = vip ? ThemeManager.GetInstance().GetVipList() : ThemeManager.GetInstance().GetNormalList();
            List<ThemeGroup> groups = vip ? ThemeManager.GetInstance().GetVipThemeGroups() : ThemeManager.GetInstance().GetNormalThemeGroups();
            SetJackpotData(themes);
            CreateIconGroup(themeParent.gameObject, themes, groups, SPERATOR_WIDTH, OFFSET_X, OFFSET_Y);
            icon_list_width = GetIconGroupListWidth(groups, groups.Count, SPERATOR_WIDTH, OFFSET_X);
            InitPoint(GetTotalPage(icon_list_width, SPERATOR_WIDTH));
            SetThemeParentPosX(vip ? GameManager.vip_theme_list_x : GameManager.normal_theme_list_x);
            UpdatePoint(GetCurrentPageIndex(SPERATOR_WIDTH, sceneType));
            if (vip)
            {
                isVIPIconReady = true;
            }
            else
            {
                isIconReady = true;
                StartCoroutine(OpenRewardsAndDailyBonus());
            }
        }

        /// <summary>The pending rewards (the Facebook bind's) one at a time, then the wheel.</summary>
        private IEnumerator OpenRewardsAndDailyBonus()
        {
            var rewards = new List<string> { GameConf.FACEBOOK_REWARD_KEY }.FindAll(PlayerPrefs.HasKey);
            yield return StartCoroutine(Common.MonoSingleton<RewardPop>.Instance.PopuRewardPanel(rewards));
            if (UserData.wheelData.GetFreeWheelTimes() <= 0)
            {
                yield break;
            }
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_dailybonus, false));
            Instantiate(LobbyResourcesLoader.DailyBonusLoader.GetGameObject("roulette__prefabs__fab_dailybonus"), GameObject.Find("TopView").transform, false);
        }

        private void Update()
        {
            if (themeParent != null)
            {
                UpdatePoint(GetCurrentPageIndex(SPERATOR_WIDTH, sceneType));
            }
        }

        /// <summary>
        /// The page the row shows, from how far it is scrolled to the left.
        /// </summary>
        protected override int GetCurrentPageIndex(int SPERATOR_WIDTH, string sceneType)
        {
            int pageWidth = (SMALL_WIDTH + SPERATOR_WIDTH) * 3 + SMALL_WIDTH / 2;
            return Mathf.Max(0, Mathf.RoundToInt(-themeParent.localPosition.x / pageWidth));
        }

        private void OnDestroy()
        {
            if (themeParent == null)
            {
                return;
            }
            if (sceneType == "vip")
            {
                GameManager.vip_theme_list_x = themeParent.localPosition.x;
            }
            else
            {
                GameManager.normal_theme_list_x = themeParent.localPosition.x;
            }
        }
    }
}
