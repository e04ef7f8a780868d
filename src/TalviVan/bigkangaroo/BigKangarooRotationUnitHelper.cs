/*
 * Turns off scatter handling for BigKangaroo reels. No symbol id counts as a scatter, reels never
 * speed up or count as adjacent, and the scatter sound queries return null or an empty string.
 */
using UnityEngine;
namespace TalviVan.bigkangaroo
{
    public class BigKangarooRotationUnitHelper : IRotationUnitHelper
    {

        string IRotationUnitHelper.GetScatterSound(SpinResult result, int column)
        {
            return null;
        }

        bool IRotationUnitHelper.IsScatter(int itemId)
        {
            return false;
        }

        bool IRotationUnitHelper.IsSpeedUp(SpinResult result, int column)
        {
            return false;
        }

        bool IRotationUnitHelper.IsAdjacent()
        {
            return false;
        }
        public string GetFastStopScatterSound(SpinResult result)
        {
            return string.Empty;
        }
    }
}
