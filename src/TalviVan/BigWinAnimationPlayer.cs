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
        private const float POPUP_TIME = 0.5f;
        private const float TITLE_LOOP_TIME = 2f;

        private readonly float minimumPlayingTime;
        private readonly float animationTime;
        private readonly float maximumPlayingTime;
        private readonly string titleAnimationName;

        public BigWinAnimationPlayer() : this(2f, 5f, 6f, "big_win")
        {
        }

        /// <summary>
        /// The mega and huge wins play the same scene, longer and with their own title animation.
        /// </summary>
        protected BigWinAnimationPlayer(float minimumPlayingTime, float animationTime, float maximumPlayingTime, string titleAnimationName)
        {
            this.minimumPlayingTime = minimumPlayingTime;
            this.animationTime = animationTime;
            this.maximumPlayingTime = maximumPlayingTime;
            this.titleAnimationName = titleAnimationName;
        }

        public override float GetMinimumPlayingTime()
        {
            return minimumPlayingTime;
        }

        public override float GetMaximumPlayingTime()
        {
            return maximumPlayingTime;
        }

        public override float GetAnimationTime()
        {
            return animationTime;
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
            string animationName = titleAnimationName;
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
