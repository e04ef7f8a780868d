/*
 * Maps the Lions100 theme to its own free-UI controller, spin-result, rotation-helper and
 * free-spin trigger types. Every other lookup keeps the base SlotsClasses implementation.
 */
using System;

namespace TalviVan.lions100
{
	public class Lions100SlotsClasses : SlotsClasses
	{
        public override Type GetFreeUILogicController()
        {
            return typeof(Lions100FreeUILogicController);
        }

        public override Type GetSpinResult()
        {
            return typeof(Lions100SpinResult);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(Lions100RotaionUnitHelper);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(Lions100TriggerFreeSpin);
        }
    }
}
