namespace TalviVan
{
    /// <summary>
    /// The big-win scene with the huge title, the longest of the win scenes.
    /// </summary>
    public class HugeWinAnimationPlayer : BigWinAnimationPlayer
    {
        public HugeWinAnimationPlayer() : base(4f, 9f, 10f, "huge_win")
        {
        }
    }
}
