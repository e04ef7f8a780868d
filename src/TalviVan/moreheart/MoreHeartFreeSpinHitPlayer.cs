/*
 * Chooses which symbol images play the free-spin hit animation: ID 12 (Big_Scatter) during free
 * spins, and the base SCATTER_ID otherwise.
 */
using System.Collections.Generic;

namespace TalviVan.moreheart
{
    public class MoreHeartFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        private int Big_Scatter = 12;

        protected override List<ItemImage> GetAnimationImagesAnyPostions()
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                return RotationController.Instance.FindItemImageList(Big_Scatter);
            }
            else
            {
                return RotationController.Instance.FindItemImageList(SCATTER_ID);
            }
        }
    }
}
