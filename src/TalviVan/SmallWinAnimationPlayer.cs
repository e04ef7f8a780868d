using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// A small win has no scene: its animation is the win label counting up (started by Play),
    /// longer for the higher small tiers, and spinning stays allowed throughout.
    /// </summary>
    public class SmallWinAnimationPlayer : BaseWinPlayer
    {
        private const float SHORTEST_TIME = 1f;
        private const float LONGEST_TIME = 2f;

        public override float GetMinimumPlayingTime()
        {
            return 0f;
        }

        public override float GetMaximumPlayingTime()
        {
            return GetAnimationTime();
        }

        /// <summary>
        /// 1 s for SMALL_WIN_01 up to 2 s for SMALL_WIN_60.
        /// </summary>
        public override float GetAnimationTime()
        {
            float tier = (float)(spinResult.WinType - WinType.SMALL_WIN_01) / (WinType.SMALL_WIN_60 - WinType.SMALL_WIN_01);
            return Mathf.Lerp(SHORTEST_TIME, LONGEST_TIME, tier);
        }

        /// <summary>
        /// No big_win_obj: the win label is all a small win shows.
        /// </summary>
        protected override void PlayAnimation()
        {
        }
    }
}
