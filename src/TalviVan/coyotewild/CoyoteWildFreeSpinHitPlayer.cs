/*
 * Chooses which reel images the free-spin hit animation plays on: during free spins it asks
 * RotationController for the list at 12, otherwise the list at 0, the same two values the theme's
 * rotation helper treats as scatter ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.coyotewild
{	
	public class CoyoteWildFreeSpinHitPlayer : FreeSpinHitPlayer {

		protected override List<ItemImage> GetAnimationImagesAnyPostions ()
		{
            if (ThemeSession.Instance.IsFreeSpin()) {
                var index = 12;
                return RotationController.Instance.FindItemImageList(index);
            } else {
                var index = 0;
                return RotationController.Instance.FindItemImageList(index);
            }
		}


    }
}
