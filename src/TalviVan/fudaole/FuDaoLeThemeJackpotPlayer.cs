/*
 * Plays the envelope jackpot. It is ready only when the result has exactly two red envelopes. It
 * then animates every envelope position's symbol and spawns the theme's jackpot prefab under the
 * play bar's base panel. The prefab's jackpotwin label counts up to red_envelope_bonus_rewards,
 * and the same amount is reported as the win. Playing lasts a fixed three seconds. Stop removes
 * the prefab, stops the bottom bar's coin count-up and removes this component.
 */
using UnityEngine;
using UnityEngine.UI;
using EvleRio;
using TalviVan.fudaole;

namespace TalviVan.fudaole
{
    public class FuDaoLeThemeJackpotPlayer : ThemeJackpotPlayer
    {
       /// <summary>
       /// Set in PlayAnimation and destroyed in Stop.
       /// </summary>
       private GameObject yuanbao_jackpot;

        protected override float GetMinimumPlayingTime()
        {
            return 3;
        }

        protected override float GetMaximumPlayingTime()
        {
            return 3;
        }

        protected override float GetAnimationTime()
        {
            return GetMaximumPlayingTime();
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.ThemeJackpot;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override bool IsReady()
        {
            FuDaoLeSpinResult result = (FuDaoLeSpinResult) spinResult;
            // Exactly two: a result with one or three envelopes leaves the player not ready.
            return result.red_envelope_count == 2;
        }

        protected override void PlayAnimation()
        {
            FuDaoLeSpinResult result = (FuDaoLeSpinResult) spinResult;
            foreach (var kvp in result.envelope_features)
            {
                // Uses every envelope position in the result, not only one column; cells with no
                // image or no built animation are skipped.
                var itemImage = RotationController.Instance.GetItemImage(kvp.Key.Column, kvp.Key.Row);
                if (itemImage != null)
                {
                    var animation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                    if (animation != null)
                    {
                        animation.Play(GetAnimationTime(), 0, 2);
                    }
                }
            }

            Debug.Log("元宝Jackpot");
            
            yuanbao_jackpot = Instantiate(
               SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/yuanbaojackpot"),
               PlayBarUIController.Instance.basePanel.transform);
            Text winLabel = TranformHelper.FindTransformWithName(yuanbao_jackpot.transform, "jackpotwin").GetComponent<Text>();
            // AddWinCoins on the label counts it up to the reward; the count-up is stopped through
            // the bottom bar in Stop.
            AddWinCoins win= winLabel.gameObject.AddComponent<AddWinCoins>();
            FuDaoLeSpinResult jackpotResult = (FuDaoLeSpinResult) spinResult; 
            win.AddCoins(jackpotResult.red_envelope_bonus_rewards, 2f);
        }

        public override long GetWinCoins()
        {
            FuDaoLeSpinResult result = (FuDaoLeSpinResult) spinResult; 
            return result.red_envelope_bonus_rewards;
        }

        public override void Stop()
        {
            Destroy(yuanbao_jackpot);
            BottomBarUIController.Instance.total_win_coins.StopAddCoins();
            Destroy(this);
        }
    }
}
