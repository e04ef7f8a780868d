namespace TalviVan
{
    /// <summary>
    /// The big-win scene with the huge title, the longest of the win scenes.
    /// </summary>
    public class HugeWinAnimationPlayer : BigWinAnimationPlayer
    {
        private const float MIN_PLAYING_TIME = 4f;
        private const float ANIMATION_TIME = 9f;
        private const float MAX_PLAYING_TIME = 10f;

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

        protected override string GetTitleAnimationName()
        {
            return "huge_win";
        }
    }
}
