/*
 * The getters return Type objects rather than instances, and any component not overridden here
 * keeps the SlotsClasses default. Unlike the Coyote Wild, Dolphin Riches and Dragons Fortune
 * classes, which use the any-scatter helper, this theme uses the adjacent-scatter helper.
 */
using System;
using UnityEngine;

namespace TalviVan.dragonsdeluxe
{
	/// <summary>
	/// Wires the Dragons Deluxe UI controllers, spin result and trigger, and uses
	/// AdjacentScatterRotationUnitHelper.
	/// </summary>
	public class DragonsDeluxeSlotsClasses : SlotsClasses {

		public override Type GetFreeUILogicController ()
		{
			return typeof(DragonsDeluxeFreeUILogicController);
		}
        public override Type GetNormalUILogicController()
        {
            return typeof(DragonsDeluxeNormalUILogicController);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(AdjacentScatterRotationUnitHelper);
        }

        public override Type GetSpinResult()
        {
            return typeof(DragonsDeluxeSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(DragonsDeluxeTriggerFreeSpin);
        }
    }
}
