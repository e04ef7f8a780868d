/*
 * Adds a free-game feature panel to the play bar during free spins. The panel shows the current
 * free spin's wild_wins value and the retrigger count. It is drawn at Init and on entering a free
 * game, refreshed by RefreshRetriggerTimes, and destroyed on returning to normal play.
 */
using PritaTra;
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan.bigkangaroo
{
    public class BigKangarooPlayBarUIController : PlayBarUIController
    {
        private GameObject freeGameFeature;
        /// <summary>
        /// RepeatWinText is static, so it points at the panel built by whichever instance drew one
        /// last.
        /// </summary>
        private static Text RepeatWinText;

        protected override void Init()
        {
            base.Init();
            DrawFreeGameFeature();
        }
        public override void EnterFreeGame()
        {
            base.EnterFreeGame();
            DrawFreeGameFeature();
        }
        protected void DrawFreeGameFeature()
        {
            if (!ThemeSession.Instance.IsFreeSpin() )
            {
                return;
            }
            // This guard stops a second panel from being drawn when Init and EnterFreeGame both
            // run during a free spin.
            if (freeGameFeature != null)
            {
                return;
            }
            freeGameFeature = Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/free_game_feature"), basePanel.transform);
            RepeatWinText = TranformHelper.FindTransformWithName(freeGameFeature.transform, "value").GetComponent<Text>();
            RetriggerText = TranformHelper.FindTransformWithName(freeGameFeature.transform, "count").GetComponent<Text>();
        }

        public override void RefreshRetriggerTimes()
        {
            // Nothing is refreshed until the panel exists, or when the current free spin has no
            // extra data.
            if (freeGameFeature != null)
            {
                LitJson.JsonData extraData = ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData();
                if (extraData != null)
                {
                    long retriggerTimes = JsonUtil.GetLong(extraData, "wild_wins");
                    // The format "{0:0,0}" groups thousands with the current culture's separator
                    // and pads to at least two digits. For example, 5 shows as 05 and 12345 as
                    // 12,345.
                    RepeatWinText.text = string.Format("{0:0,0}", retriggerTimes);
                    RetriggerText.text = "+" + ThemeSession.Instance.RetriggerCount();
                }
            }
        }
        public override void EnterNormalGame()
        {
            // The panel is destroyed before the base switch back to normal play.
            if (freeGameFeature != null)
            {
                Destroy(freeGameFeature);
            }
            base.EnterNormalGame();
        }


    }
}
