/*
 * Registers the PelicansTreasure types for the framework: controller, free UI logic controller,
 * free-spin trigger, rotation unit helper and the outer PelicansTreasureRotationUnit.
 */
using System;
namespace TalviVan.pelicanstreasure
{
	public class PelicansTreasureSlotsClasses:SlotsClasses
	{
		public override Type GetThemeController()
		{
			return typeof(PelicansTreasureController);
		}

		public override Type GetFreeUILogicController()
		{
			return typeof(PelicansTreasureFreeUILogicController);
		}

		public override Type GetTriggerFreeSpin()
		{
			return typeof(PelicansTreasureTriggerFreeSpin);
		}

		public override Type GetRotationUnitHelper()
		{
			return typeof(PelicansTreasureRotationUnitHelper);
		}

		public override Type GetClassicRotationUnit()
		{
			return typeof(PelicansTreasureRotationUnit);
		}
	}
}
