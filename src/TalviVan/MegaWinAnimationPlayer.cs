namespace TalviVan
{
    /// <summary>
    /// The big-win scene with the mega title, held longer.
    /// </summary>
    public class MegaWinAnimationPlayer : BigWinAnimationPlayer
    {
        public MegaWinAnimationPlayer() : base(3f, 7f, 8f, "mega_win")
        {
        }
    }
}
