/*
 * Changes the shared any-scatter helper only by returning 6 from GetLeastCount.
 */
using UnityEngine;

namespace TalviVan.finegold
{
    public class FineGoldRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        protected override int GetLeastCount()
        {
            return 6;
        }

    }
}
