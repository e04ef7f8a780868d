/*
 * Marks each column with index above 2 as never speeding up and lower columns as eligible,
 * whatever the result.
 */
using UnityEngine;

namespace TalviVan.lions100
{
    public class Lions100RotaionUnitHelper : AdjacentScatterRotationUnitHelper
    {
        protected override bool IsColumnNeverSpeedUp(SpinResult result, int column)
        {
            if (column > 2)
            {
                return true;
            }
            return false;
        }
    }
}
