/*
 * Plays the jackpot win feature, with timing that scales with the jackpot tier. PlayAnimation
 * plays the tier sound and instantiates the win prefab under this object. Stop destroys that
 * prefab before the base stop runs. PlayJackpotAnimation drives the prefab's parts: popups for the
 * title and bar, a coin counter, looping frame animations on both, fireworks and coins. The player
 * is ready only when the spin result holds at least one jackpot win.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class JackpotAnimationPlayer : BaseFeaturePlayer
    {
        public const float PLAYING_TIME = 8f;
        public const int LOOPS = 3;

        protected GameObject jackpot_win;

        protected override float GetMinimumPlayingTime()
        {
            return PLAYING_TIME;
        }

        /// <summary>
        /// NONE and MINOR give 8 s, MAJOR gives 9.6 s and GRAND gives 16 s. Any other type falls
        /// back to the 8 s minimum.
        /// </summary>
        protected override float GetMaximumPlayingTime()
        {
            if (jackpotWin.jackpotType == JackpotType.NONE || jackpotWin.jackpotType == JackpotType.MINOR)
            {
                return PLAYING_TIME;
            }
            else if (jackpotWin.jackpotType == JackpotType.MAJOR)
            {
                return PLAYING_TIME * 1.2f;
            }
            else if (jackpotWin.jackpotType == JackpotType.GRAND)
            {
                return PLAYING_TIME * 2f;
            }
            return GetMinimumPlayingTime();
        }

        /// <summary>
        /// Two seconds less than the maximum, which gives 6, 7.6 or 14 s by tier.
        /// </summary>
        protected override float GetAnimationTime()
        {
            return GetMaximumPlayingTime() - 2;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override bool IsReady()
        {
            return spinResult.JackpotWinList.Count != 0;
        }

        protected override void PlayAnimation()
        {
            SlotsSoundPlayer.Instance.PlayJackpotSound(jackpotWin.jackpotType);
            jackpot_win = GameObject.Instantiate(SlotsResourcesLoader.BaseJackpotLoader.GetGameObject("slots/jackpotbase/prefabs/vip_jackpot_win"), transform);
            Debug.Log("jackpot animation player:" + jackpot_win);
        }

        protected virtual void PlayJackpotAnimation(JackpotWin jackpotWin, GameObject vipJackpotWinObject)
        {

            GameObject title = TranformHelper.FindTransformWithName(vipJackpotWinObject.transform, "title").gameObject;
            title.AddComponent<Popup>().JackpotPopup(title,1f,1.5f);

            GameObject bar = TranformHelper.FindTransformWithName(vipJackpotWinObject.transform, "jackpot_win").gameObject;
            bar.AddComponent<Popup>().JackpotPopup(bar, 1f, 2f);

            Text winCoinsText = bar.GetComponentInChildren<Text>();
            AddWinCoins addWinCoins = winCoinsText.gameObject.AddComponent<AddWinCoins>();

            

            // The coin counter runs for the whole animation time.
            addWinCoins.AddCoins(jackpotWin.coins, GetAnimationTime(), 0f);
            FrameAnimation titleAnimation = SymbolAnimationBuilder.BuildFrameAnimation(title.GetComponent<Image>(), jackpotWin.GetVipTitleAnimationName());
            // With recovery off, the last frame stays after each pass. With isOriginScale off, the
            // frame animation never writes the object's scale.
            titleAnimation.SetRecover(false);
            titleAnimation.isOriginScale = false;
            // Each pass lasts 2 s, so the loop count covers the animation time. 6 s gives 3
            // passes, 7.6 s rounds to 4 and 14 s gives 7.
            titleAnimation.Play(2f, 0, (int)Mathf.Round(GetAnimationTime() / 2f));
            FrameAnimation barAnimation = SymbolAnimationBuilder.BuildFrameAnimation(bar.GetComponent<Image>(), jackpotWin.GetVipBarAnimationName());
            barAnimation.SetRecover(false);
            barAnimation.isOriginScale = false;
            barAnimation.Play(2f, 0, (int)Mathf.Round(GetAnimationTime() / 2f));

            FireworksAnimation fireworksAnimation = vipJackpotWinObject.AddComponent<FireworksAnimation>();
            fireworksAnimation.PlayFireworks(jackpotWin.jackpotType);

            CoinsAnimationPlayer coinAnimation = vipJackpotWinObject.AddComponent<CoinsAnimationPlayer>();
            coinAnimation.PlayCoins(jackpotWin.jackpotType);
        }

        public override void Stop()
        {
           GameObject.Destroy(jackpot_win);
           base.Stop();
        }
    }
}
