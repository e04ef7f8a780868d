/*
 * Reel helper that tells the reel system which landing sound, scatter rule and speed-up to use.
 * Any of symbols 11 to 16 in a column gives the "fire_land" sound. Only ID 0 counts as scatter,
 * and adjacency is off. Reels speed up on column 5 when a Fast Cash hit is present, or on column 4
 * when any fire position lies in column 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 转轮单体帮助器
    /// </summary>
    public class SheDevilFastRotationUnitHelper : IRotationUnitHelper
    {
        public virtual string GetScatterSound(SpinResult spinResult, int column)
        {
            List<int> scatters = new List<int>() { 11, 12, 13, 14, 15, 16 };
            // A null result returns null before any column lookup.
            if (spinResult == null) { return null; }
            foreach (int scatterID in scatters)
            {
                if (spinResult.IsHaveItemInColumn(column, scatterID))
                {
                    return "fire_land";
                }
            }
            return null;
        }

        public bool IsScatter(int itemId)
        {
            return 0 == itemId;
        }

        /// <summary>
        /// Example: fire at [1, 0] makes column 4 speed up, while fire only at [2, 4] does not. The
        /// cast throws for a result of another type.
        /// </summary>
        public bool IsSpeedUp(SpinResult result, int column)
        {
            SheDevilFastSpinResult tridentSpinResult = (SheDevilFastSpinResult)result;
            if (column == 5 && tridentSpinResult.IsHitFastMontey())
            {
                return true;
            }
            if (column == 4)
            {
                SheDevilFastSpinResult SDFastSpinResult = (SheDevilFastSpinResult)result;
                foreach (List<int> pos in SDFastSpinResult.Fire_position)
                {
                    if (pos[1] == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsAdjacent()
        {
            return false;
        }

        /// <summary>
        /// Column 0 is checked first, and column 4 only when column 0 has no fire symbol, so the
        /// result is "fire_land" or null.
        /// </summary>
        public string GetFastStopScatterSound(SpinResult result)
        {
            string sound;
            sound = GetScatterSound(result, 0);
            sound = sound == null ? GetScatterSound(result, 4) : sound;
            return sound;
        }
    }
}
