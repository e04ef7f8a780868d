/*
 * Type registry for the sun and moon theme. Each override returns the theme's own class for one
 * role: reel helper, rotation controller, rotation unit, spin result, free spin trigger, special
 * feature player and free spin hit player. Roles not overridden here keep the base class's types.
 */
using System;

namespace TalviVan.sunandmoon
{

    public class SunAndMoonSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(SunAndMoonRotationUnitHelper);
        }

        public override Type GetClassicRotationController()
        {
            return typeof(SunAndMoonRotationController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(SunAndMoonRotationUnit);
        }

        public override Type GetSpinResult()
        {
            return typeof(SunAndMoonSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(SunAndMoonTriggerFreeSpin);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(SunAndMoonSpecialFeaturePlayer);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(SunAndMoonFreeSpinHitPlayer);
        }

    }
}
