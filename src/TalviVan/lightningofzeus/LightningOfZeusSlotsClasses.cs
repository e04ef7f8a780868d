/*
 * Maps each framework role to its Lightning of Zeus type by returning Type objects from
 * SlotsClasses overrides. These include the controller that adjusts free spin results and the play
 * bar that picks the fixed positions.
 */
using System;

namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusSlotsClasses : SlotsClasses
	{
		public override Type GetThemeController()
		{
			return typeof(LightningOfZeusController);
		}

		public override Type GetFreeUILogicController()
		{
			return typeof(LightningOfZeusFreeUILogicController);
		}

		public override Type GetNormalUILogicController()
		{
			return typeof(LightningOfZeusNormalUILogicController);
		}

		public override Type GetRotationUnitHelper()
		{
			return typeof(LightningOfZeusRotationUnitHelper);
		}
		
		public override Type GetSpinResult()
		{
			return typeof(LightningOfZeusSpinResult);

		}

		public override Type GetSpinResultList()
		{
			return typeof(LightningOfZeusSpinResultList);
		}

		public override Type GetTriggerFreeSpin()
		{
			return typeof(LightningOfZeusTriggerFreeSpin);
		}

		public override Type GetSpecialHitLineItemsPlayer()
		{
			// The special hit line items role uses LightningOfZeusSpecialFeaturePlayer, which
			// plays fire animations while respins remain.
			return typeof(LightningOfZeusSpecialFeaturePlayer);
		}

		public override Type GetPlayBarUIController()
		{
			return typeof(LightningOfZeusPlayBarUIController);
		}

		public override Type GetLineAnimationPlayer()
		{
			return typeof(LightningOfZeusLineAnimationPlayer);
		}
	}
}
