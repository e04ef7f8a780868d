/*
 * Tells the shared slot framework which types this theme uses: its own free-spin UI controller,
 * trigger panel, spin result and rotation unit, plus the shared AnyScatterRotationUnitHelper.
 */
using System;

namespace TalviVan.twocan
{
    public class TwoCanSlotsClasses : SlotsClasses
    {
        public override Type GetFreeUILogicController()
        {
            return typeof(TwoCanFreeUILogicController);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(TwoCanTriggerFreeSpin);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }

        public override Type GetSpinResult()
        {
            return typeof(TwoCanSpinResult);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(TwoCanRotationUnit);
        }
    }
}
