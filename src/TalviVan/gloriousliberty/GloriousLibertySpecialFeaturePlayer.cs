/*
 * Pays out the collection meter reward outside free spins, on the spin whose Times counter equals
 * the configured settlement count. A popup slides in showing the reward and waits for its Collect
 * button. The coins are then added to the player's balance, and the play bar's collection meter is
 * emptied and its text cleared. The meter object comes from the play bar controller, and the
 * reward and counter come from the spin result.
 */
using PritaTra;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
    public class GloriouslibertySpecialFeaturePlayer : SpecialFeaturePlayer
    {
        public GloriouslibertySpecialFeaturePlayer() : base()
        {
        }

        bool Bonus_move_Finished;
        
        private GameObject Collection_Bonus;

        protected override bool IsReady()
        {
            GloriousLibertySpinResult spinResult = (GloriousLibertySpinResult) this.spinResult;
            // The settlement count comes from the theme's special data under "settlement" and is
            // 200 when that key is absent.
            int settlementTimes = JsonUtil.GetInt(ThemeSession.Instance.ThemeSpecialData, "settlement", 200);
            return !ThemeSession.Instance.IsFreeSpin() && spinResult.Times == settlementTimes;
        }

        public override IEnumerator Play()
        {
            // The meter reference is read before the IsReady check, so it is set even on spins
            // where nothing plays.
            Collection_Bonus = GloriousLibertyPlayBarUIController.Instance.Collection_Bonus;
            if (!IsReady())
            {
                yield break;
            }
            startTime = PritaTra.TimeUtils.GetCurrentSeconds();
            
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            var result = (GloriousLibertySpinResult) this.spinResult;
            
            yield return StartCoroutine(ShowCollectWin(result));
        }

        /// <summary>
        /// Zero gives an empty string, which is used to clear the meter text; any other amount gets
        /// a dollar sign and FormatDigit.
        /// </summary>
        private string GetCollectCoins(long rewards)
        {
            if (rewards == 0)
            {
                return string.Empty;
            }
            return "$" + Painter.FormatDigit(rewards);
        }

        private IEnumerator ShowCollectWin(GloriousLibertySpinResult result)
        {
            var collect_frame = TranformHelper.FindTransformWithName(Collection_Bonus.transform, "frame").GetComponent<Image>();
            var collect = TranformHelper.FindTransformWithName(Collection_Bonus.transform, "Collect").GetComponent<Image>();
            var star = TranformHelper.FindTransformWithName(Collection_Bonus.transform, "star").GetComponent<Image>();
            
            yield return new WaitForSeconds(1f);
            var collect_obj = Object.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+"/prefabs/collectwin"),PlayBarUIController.Instance.TopView);
            var collect_Bonus = TranformHelper.FindTransformWithName(collect_obj.transform, "bg").gameObject;
            var coins = TranformHelper.FindTransformWithName(collect_Bonus.transform,"win_coins").GetComponent<Text>();
            var collect_Button = TranformHelper.FindTransformWithName(collect_Bonus.transform, "Collect").GetComponent<Button>();
            bool IsCollected = false;

            
            // Shows the full reward with thousands separators, so 1234567 reads "1,234,567".
            coins.text = string.Format("{0:0,0}", result.Collect_Rewards);

            collect_Button.onClick.AddListener(()=>{IsCollected = true;});
            // The panel starts 540 units above its resting place and slides down to the local
            // origin over 1.5 seconds.
            DynamicAdaptation.SetLocalPosition(collect_Bonus.transform, new Vector3(0f, 540f, 0f));
            iTween.MoveTo(collect_Bonus ,iTween.Hash("position", new Vector3(0f, 0f, 0f), "islocal", true, "time", 1.5f));
        
            yield return new WaitUntil(()=>{
                bool temp = true;
                return IsCollected == temp;
            });

            // The panel shrinks to zero height in 0.3 seconds. The popup is destroyed after the
            // 0.5 second coin count-up.
            iTween.ScaleTo(collect_Bonus, new Vector3(1f, 0f, 1f), 0.3f);

            AddUserCoins.Instance.AddCoins(result.Collect_Rewards,0.5f);
            yield return new WaitForSeconds(0.5f);
            collect.fillAmount = 0;
            var text = TranformHelper.FindTransformWithName(Collection_Bonus.transform,"Text").GetComponent<Text>();
            text.text = GetCollectCoins(0);
            Destroy(collect_obj);
        }
    }
}
