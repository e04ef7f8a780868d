/*
 * Maps the framework's component requests to this theme's classes: its own spin result, trigger,
 * retrigger popup, free-scene controller, line animation player, and classic rotation controller
 * and unit, with the shared any-scatter helper for rotation. Anything not overridden keeps the
 * SlotsClasses default.
 */
using System;
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneSlotsClasses : SlotsClasses {


		public override Type GetRotationUnitHelper ()
		{
			return typeof(AnyScatterRotationUnitHelper);
		}

		public override Type GetTriggerFreeSpin ()
		{
			return typeof(DragonsFortuneTriggerFreeSpin);
		}

		public override Type GetSpinResult ()
		{
			return typeof(DragonsFortuneSpinResult);
		}

		public override Type GetClassicRotationController ()
		{
			return typeof(DragonsFortuneRotationController);
		}

		public override Type GetClassicRotationUnit ()
		{
			return typeof(DragonsFortuneRotationUnit);
		}

		public override Type GetLineAnimationPlayer ()
		{
			return typeof(DragonsFortuneLineAnimationPlayer);
		}

		public override Type GetFreeUILogicController ()
		{
			return typeof(DragonsFortuneFreeUILogicController);
		}

		public override Type GetRetriggerFreeSpin ()
		{
			return typeof(DragonsFortuneExtraTriggerFreeSpin);
		}






	}
}
