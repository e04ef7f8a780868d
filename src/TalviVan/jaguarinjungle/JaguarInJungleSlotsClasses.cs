/*
 * Registers this theme's reel helper and free-spin trigger and marks it as an all-line game
 * through IsAllLine returning true.
 */
using System;


namespace TalviVan.jaguarinjungle
{
    public class JaguarInJungleSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(JaguarInJungleRotationUnitHelper);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(JaguarInJungleTriggerFreeSpin);
        }

        // 消除线场景
        public override bool IsAllLine()
        {
            return true;
        }
    }
}
