/*
 * Maps each overridable role of the slots framework to this theme's class, so the framework uses
 * the golden rhino controllers, helpers and panels by type. The retrigger role maps to
 * GoldenRhinoExtraFreeSpin. The trigger role maps to GoldenRhinoTriggerFreeSpin, which the normal
 * controller adds to its panel for fewer than 20 spins.
 */
using System;
using TalviVan;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoSlotsClasses : SlotsClasses
	{
		public override Type GetFreeUILogicController() 
		{
			return typeof(GoldenRhinoFreeUILogicController);
		}

		public override Type GetNormalUILogicController() 
		{
			return typeof(GoldenRhinoNormalUILogicController);
		}

		public override Type GetRotationUnitHelper() 
		{
			return typeof(GoldenRhinoRotationUnitHelper);
		}

		public override Type GetTriggerFreeSpin() 
		{
			return typeof(GoldenRhinoTriggerFreeSpin);
		}

		public override Type GetFreeSpinHitPlayer() 	
		{
			return typeof(GoldenRhinoFreeSpinHitPlayer);
		}

		public override Type GetSpecialHitLineItemsPlayer()
		{
			return typeof(GoldenRhinoSpecialHitLineItemsPlayer);
		}

		public override Type GetPlayBarUIController()
		{
			return typeof(GoldenRhinoPlayBarUIController);
		}

		public override Type GetRetriggerFreeSpin()
		{
			return typeof(GoldenRhinoExtraFreeSpin);
		}
	}
}
