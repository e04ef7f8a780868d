/*
 * During free play, shows how many queued free-spin entries of each "butterflybonus" type remain,
 * with type 0 counted as normal and type 1 as bonus. OnEnable creates the free_game_feature panel
 * under "View_2" once, looks up its two Text labels and refreshes them. StartSpin and the
 * ButterflyKiss animation chain refresh the labels again. SwitchNormalScene destroys the panel, so
 * the next OnEnable builds a new one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EvleRio;

namespace TalviVan.butterflykiss{
    public class ButterflyKissFreeUILogicController : FreeUILogicController
    {
        private GameObject freeGameFeature;
        /// <summary>
        /// The two labels are static, so every instance of this controller writes to the labels
        /// found by the most recent OnEnable.
        /// </summary>
        private static Text normalRetrigger;
        private static Text bonusRetrigger;
        private FreeSpinInfo freeSpinInfo;
        private int normalCount;
        private int bonusCount;
        public static bool isFrist=true;

        private int normalcount;
        private int bonuscount;

        protected override void OnEnable()
        {
            base.OnEnable();
            freeSpinInfo = ThemeSession.Instance._FreeSpinInfo;
            if (freeGameFeature==null)
            {
                freeGameFeature = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+"/prefabs/free_game_feature"),
                    TranformHelper.FindTransformWithName(this.transform, "View_2"));
            }

            normalRetrigger = TranformHelper.FindTransformWithName(freeGameFeature.transform, "normalFree").GetComponent<Text>();
            bonusRetrigger = TranformHelper.FindTransformWithName(freeGameFeature.transform, "featureFree").GetComponent<Text>();

            RefreshFreeGameRetrigger();
        }

        public void RefreshFreeGameRetrigger()
        {
            normalcount = GetNormalRetriggerCount();
            bonuscount = GetBonusRetriggerCount();
            Debug.Log("获取普通freespin次数："+ normalcount + "     获取特殊freespin次数：" + bonuscount);
            // The entry being played is still in FreeSpinList, so one is subtracted from the count
            // of its type. Example: entries typed 0, 0, 1 with a current entry of type 0 show X1
            // normal and X1 bonus. If the current extra data is null, the labels keep their old
            // text.
            LitJson.JsonData curFreeSpinLastData = ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData();
            if (curFreeSpinLastData == null)
            {
                return;
            }
            int bunpreType= JsonUtil.GetInt(curFreeSpinLastData, "butterflybonus");
            if (bunpreType == 1)
            {
                bonuscount--;
            }
            else if (bunpreType == 0)
            {
                normalcount--;
            }
            normalRetrigger.text ="X"+ normalcount.ToString();
           
            bonusRetrigger.text = "X" + bonuscount.ToString();

        }

        /// <summary>
        /// Counts list entries whose "butterflybonus" is 0, while GetBonusRetriggerCount counts
        /// those equal to 1, so an entry with any other value falls in neither count.
        /// </summary>
        private int GetNormalRetriggerCount()
        {
            Debug.Log("GetNormalRetriggerCount  freeSpinInfo.FreeSpinList.Count:" + freeSpinInfo.FreeSpinList.Count);

            normalCount = 0;
            for (int i = 0; i < freeSpinInfo.FreeSpinList.Count; i++)
            {
                int bunpreType = JsonUtil.GetInt(freeSpinInfo.FreeSpinList[i].FreeSpinExtraData, "butterflybonus");
                if (bunpreType == 0)
                {
                    normalCount++;
                }
            }
            return normalCount;
        }

        private int GetBonusRetriggerCount()
        {
            Debug.Log("GetNormalRetriggerCount  freeSpinInfo.FreeSpinList.Count:" + freeSpinInfo.FreeSpinList.Count);
            bonusCount = 0;
            for (int i = 0; i < freeSpinInfo.FreeSpinList.Count; i++)
            {
                int bunpreType = JsonUtil.GetInt(freeSpinInfo.FreeSpinList[i].FreeSpinExtraData, "butterflybonus");
                if (bunpreType == 1)
                {
                    bonusCount++;
                }
            }
            return bonusCount;
        }

        public override void SwitchNormalScene()
        {
            GameObject.Destroy(freeGameFeature);
            base.SwitchNormalScene();
        }

        protected override void StartSpin()
        {
            base.StartSpin();
            RefreshFreeGameRetrigger();
        }
    }
}
