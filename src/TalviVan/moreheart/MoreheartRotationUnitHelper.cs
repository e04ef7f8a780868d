/*
 * Adjusts reel behavior for this theme. It decides which columns never speed up when they stop,
 * and picks a bonus landing sound for fast stops when the base helper returns none.
 */
using System.Collections.Generic;


namespace TalviVan.moreheart
{
    public class MoreheartRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        // 下层图标不会加速停留的列
        protected override bool IsColumnNeverSpeedUp(int column)
        {
            // In free spin, every column except 4 is exempt; outside free spin, all columns are
            // exempt during a respin and none otherwise.
            if (ThemeSession.Instance.IsFreeSpin())
            {
                return column != 4;
            }
            else
            {
                return ThemeSession.Instance.IsInRespin();
            }
        }
        protected virtual List<int> GetBonusIds()
        {
            return new List<int>() { 11, 23, 2 ,14};
        }
        // 覆盖快停音效
        public override string GetFastStopScatterSound(SpinResult spinResult)
        {
            string sound = base.GetFastStopScatterSound(spinResult);
            foreach (int id in GetBonusIds())
            {
                if (spinResult.IsHaveItemInResult(id))
                {
                    // A sound from the base helper is kept; "bonus_land" is used only when the
                    // base returns null and some listed id appears.
                    sound = sound == null ? @"bonus_land" : sound;
                }
            }            
            return sound;
        }
    }
}
