/*
 * Plays the SheDevil free-spin hit on the fire symbols, but only when the fire positions reach
 * both row 0 and row 4.
 */
using System.Collections.Generic;

namespace TalviVan.shedevil
{
    public class SheDevilFreeSpinHitPlayer : FreeSpinHitPlayer
    {

        protected override List<ItemImage> GetAnimationImagesAnyPostions()
        {
            return SheDevilRotationController.Instance.GetItemImageFire();
        }
        protected override bool IsReady()
        {
            SheDevilSpinResult result = (SheDevilSpinResult)spinResult;
            List<List<int>> dynamicPositions = result.Fire_position;
            bool haveAtFirstRow = false;
            bool hvaeAtLastRow = false;
            foreach (List<int> position in dynamicPositions)
            {
                // Each position is [column, row]. For example, [[2, 0], [2, 4]] is ready, while
                // [[1, 0], [1, 3]] is not, as no fire sits in row 4.
                int column = position[0];
                int row = position[1];
                if (row == 0)
                {
                    haveAtFirstRow = true;
                }
                if (row == 4)
                {
                    hvaeAtLastRow = true;
                }
            }
            return (result.Fire_position.Count != 0 && haveAtFirstRow && hvaeAtLastRow);
        }

    }
}
