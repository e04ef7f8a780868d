/*
 * Keeps the last reel column of the current theme config from ever being sped up.
 */
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeRotationUnitHelper: AnyScatterRotationUnitHelper
    {
        protected override bool IsColumnNeverSpeedUp(int column)
        {
            return column == ThemeConfigPool.GetCurrentConfig().Columns - 1;
        }
    }
}
