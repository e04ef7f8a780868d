/*
 * Supplies reel rules for this theme. There is no scatter sound, a scatter is item ID 0, and the
 * last column (4) speeds up only when a fire position lies in column 0. Reels are not adjacent,
 * and the fast-stop scatter sound is empty.
 */
using System.Collections.Generic;

namespace TalviVan.shedevil
{
    public class SheDevilRotationUnitHelper : IRotationUnitHelper
    {
        public string GetScatterSound(SpinResult spinResult, int column)
        {
            if (spinResult == null)
            {
                return null;
            }
            return null;
        }


        public bool IsScatter(int itemId)
        {
            return 0 == itemId;
        }


        public bool IsSpeedUp(SpinResult result, int column)
        {
            if (column != 4)
            {
                return false;
            }
            // Assumes the spin result is a SheDevilSpinResult; any other type throws here.
            SheDevilSpinResult spinResult = (SheDevilSpinResult)result;
            foreach (List<int> position in spinResult.Fire_position)
            {
                // position[1] is the column of a [row, column] fire position. For example, fire at
                // [2, 0] makes column 4 speed up.
                if (position[1] == 0)
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsAdjacent()
        {
            return false;
        }

        public string GetFastStopScatterSound(SpinResult result)
        {
            return string.Empty;
        }
    }
}
