/*
 * Skips the win animation for the four small win types by ending the coroutine at once; any other
 * win type runs the base animation.
 */
using System.Collections;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyAnimationChain : AnimationChain
	{
		protected override IEnumerator Ani_SlotsWinAnimation (SpinResult spinResult)
		{
			WinType win_type = spinResult.WinType;
			if (win_type == WinType.SMALL_WIN_01 || win_type == WinType.SMALL_WIN_02 ||
			    win_type == WinType.SMALL_WIN_03 || win_type == WinType.SMALL_WIN_04) {
                yield break;
			}
            yield return base.Ani_SlotsWinAnimation(spinResult);
		}
	}
}
