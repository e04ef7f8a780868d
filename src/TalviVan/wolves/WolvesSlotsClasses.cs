/*
 * Returns the wolves theme's own trigger, normal and free UI controllers, spin result and rotation
 * unit to the framework. Any role not overridden here keeps what SlotsClasses returns.
 */
using System;

namespace TalviVan.wolves
{
    public class WolvesSlotsClasses : SlotsClasses
    {
        public override Type GetTriggerFreeSpin()
        {
            return typeof(WolvesTriggerFreeSpin);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(WolvesNormalUILogicController);
        }

        public override Type GetSpinResult()
        {
            return typeof(WolvesSpinResult);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(WolvesFreeUILogicController);
        }

        public override Type GetRotationUnitHelper()
        {
            // Uses the shared AnyScatterRotationUnitHelper rather than a theme-specific helper.
            return typeof(AnyScatterRotationUnitHelper);
        }      

        public override Type GetClassicRotationUnit()
        {
            return typeof(WolvesRotationUnit);
        }
    }
}
