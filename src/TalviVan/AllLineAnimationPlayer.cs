using System.Collections;

namespace TalviVan
{
    /// <summary>
    /// Win display for all-ways themes, where wins are counted per symbol, not along paylines:
    /// every round first shows all winning symbols together, then, while the player watches
    /// (no auto, free or re-spins), each symbol's win in turn with its count on the bar.
    /// </summary>
    public class AllLineAnimationPlayer : LineAnimationPlayer
    {
        /// <summary>
        /// Runs until Stop ends this coroutine and removes the player.
        /// </summary>
        protected override IEnumerator ShowHitLinesForever(SpinResult spinResult)
        {
            while (true)
            {
                if (HitLineCount > 1)
                {
                    yield return StartCoroutine(ShowAllHitLine(spinResult));
                }
                if (HitLineCount == 1 || !IsUnattended())
                {
                    yield return StartCoroutine(ShowHitLinesOneByOne(spinResult));
                }
                // A round with nothing left to show still gives up the frame.
                yield return null;
            }
        }

        private static bool IsUnattended()
        {
            return ThemeSession.Instance.IsFreeSpin() || UILogicController.Instance.GetAutoStatus() || ThemeSession.Instance.HasReSpinLeft();
        }
    }
}
