/*
 * Maps the slot components this theme overrides to its own subclasses, returning Type objects for
 * the rotation helper, spin result, free-spin trigger, normal-scene UI controller and free-spin
 * hit player; every other getter keeps the SlotsClasses default.
 */
using System;
using UnityEngine;

namespace TalviVan.coyotewild
{	
	public class CoyoteWildSlotsClasses : SlotsClasses
	{
        public override Type GetRotationUnitHelper()
		{
            return typeof(CoyoteWildRotationUnitHelper);
		}

        public override Type GetSpinResult()
        {
			return typeof(CoyoteWildSpinResult);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(CoyoteWildTriggerFreeSpin);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(CoyoteWildNormalUILogicController);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(CoyoteWildFreeSpinHitPlayer);
        }
    }
}
