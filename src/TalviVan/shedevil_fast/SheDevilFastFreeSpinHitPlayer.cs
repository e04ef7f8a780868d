/*
 * Drives the free-spin hit animation for this theme. It gathers the reel images of symbol IDs 11
 * through 16 for animation. It reports the hit as ready only when the spin result's fire positions
 * include at least one in column 0 and at least one in column 4.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 中免费图标播放器, 当入选择的图标动画
    /// </summary>
    public class SheDevilFastFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        /// <summary>
        /// Images are gathered by ID in order 11 to 16, and the list returned for ID 11 is extended
        /// with the lists for the other five IDs.
        /// </summary>
        protected override List<ItemImage> GetAnimationImagesAnyPostions()
        {
            List<ItemImage> list = RotationController.Instance.FindItemImageList(11);
            list.AddRange(RotationController.Instance.FindItemImageList(12));
            list.AddRange(RotationController.Instance.FindItemImageList(13));
            list.AddRange(RotationController.Instance.FindItemImageList(14));
            list.AddRange(RotationController.Instance.FindItemImageList(15));
            list.AddRange(RotationController.Instance.FindItemImageList(16));
            return list;
        }
        protected override bool IsReady()
        {
            // The cast throws InvalidCastException unless the spin result is a
            // SheDevilFastSpinResult.
            SheDevilFastSpinResult result = (SheDevilFastSpinResult)spinResult;
            List<List<int>> Fire_position = result.Fire_position;
            bool First_col = false;
            bool Last_col = false;
            foreach (List<int> pos in Fire_position)
            {
                // Each position is [row, column], matching how the spin result parses
                // "fire_position"; only the column is used here.
                int row = pos[0];
                int col = pos[1];
                if(col == 0)
                {
                    First_col = true;
                }
                if(col == 4)
                {
                    Last_col = true;
                }

            }
            // Example: fire at columns 0, 2 and 4 gives true, while fire only at columns 0 and 3
            // gives false.
            return result.Fire_position.Count != 0 && First_col && Last_col;
        }

    }

}
