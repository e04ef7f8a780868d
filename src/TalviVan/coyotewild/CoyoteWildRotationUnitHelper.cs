/*
 * Adjusts the any-scatter rotation helper for this theme: column 4 is never sped up, and item ids
 * 0 and 12 both count as scatters.
 */
using UnityEngine;

namespace TalviVan.coyotewild
{	
	public class CoyoteWildRotationUnitHelper : AnyScatterRotationUnitHelper {
		protected override bool IsColumnNeverSpeedUp(int column)
		{
            return column == 4;
		}

        public override bool IsScatter(int itemId)
        {
            var item0Id = 0;
            var item1Id = 12;
            return itemId == item0Id || itemId == item1Id;
        }
    }
}
