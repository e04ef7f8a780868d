namespace TalviVan
{
    /// <summary>
    /// The big-win scene with the mega title, held longer.
    /// </summary>
    public class MegaWinAnimationPlayer : BigWinAnimationPlayer
    {
        private const float MIN_PLAYING_TIME = 3f;
        private const float ANIMATION_TIME = 7f;
        private const float MAX_PLAYING_TIME = 8f;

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
            return "mega_win";
        }
    }
}
