/*
 * Returns this theme's subclasses for each framework role it overrides, so the UI, reel and result
 * classes in this folder replace the defaults. Any role it does not override keeps what
 * SlotsClasses returns.
 */
using System;

namespace TalviVan.weathofpanda
{
    public class WeathOfPandaSlotsClasses : SlotsClasses
    {
        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(WeathOfPandaFreeSpinHitPlayer);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(WeathOfPandaNormalUILogicController);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(WeathOfPandaRotationUnitHealper);
        }
        public override Type GetClassicRotationUnit()
        {
            return typeof(WeathOfPandaRotationUnit);
        }

        public override Type GetSpinResult()
        {
            return typeof(WeathOfPandaSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(WeathOfPandaTriggerFreeSpin);
        }
    }
}
