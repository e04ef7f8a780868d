using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// The big-win scene: the base bundle's big_win_obj pops up over the reels with its title
    /// animation, and its label counts the win up while the win label does.
    /// </summary>
    public class BigWinAnimationPlayer : BaseWinPlayer
    {
        private const float MIN_PLAYING_TIME = 2f;
        private const float ANIMATION_TIME = 5f;
        private const float MAX_PLAYING_TIME = 6f;
        private const float POPUP_TIME = 0.5f;
        private const float TITLE_LOOP_TIME = 2f;

        public override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        public override float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }

        public override float GetAnimationTime()
        {
            return ANIMATION_TIME;
        }

        /// <summary>
        /// The title's frame animation, named in the animation tables.
        /// </summary>
        protected virtual string GetTitleAnimationName()
        {
            return "big_win";
        }

        protected override void PlayAnimation()
        {
            base.PlayAnimation();
            PlayBigWinAnimation(big_win_obj);
        }

        protected override void PlayBigWinAnimation(GameObject bigWinObj)
        {
            Popup.BigWinPopups(bigWinObj, POPUP_TIME, 0f);

            // Without the title frames the prefab's still title stays.
            Image title = bigWinObj.transform.FindChildByName<Image>("title");
            string animationName = GetTitleAnimationName();
            if (title != null && SlotsResourcesLoader.GetAnimation(animationName) != null)
            {
                FrameAnimation titleAnimation = SymbolAnimationBuilder.BuildFrameAnimation(title, animationName);
                titleAnimation.SetRecover(false);
                titleAnimation.Play(TITLE_LOOP_TIME, 0f, Mathf.CeilToInt(GetAnimationTime() / TITLE_LOOP_TIME));
            }

            // The scene's label starts once the popup is open and ends with the win label.
            Text label = bigWinObj.transform.FindChildByName<Text>("label_win");
            if (label != null)
            {
                AddWinCoins coins = label.GetComponent<AddWinCoins>();
                if (coins == null)
                {
                    coins = label.gameObject.AddComponent<AddWinCoins>();
                }
                coins.AddCoins(GetWinCoins(), GetAnimationTime() - POPUP_TIME, POPUP_TIME);
            }
        }
    }
}
