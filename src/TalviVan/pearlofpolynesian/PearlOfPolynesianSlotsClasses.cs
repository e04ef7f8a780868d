/*
 * Registers the PearlOfPolynesian types: its controller, rotation unit and free-spin trigger, plus
 * AdjacentScatterRotationUnitHelper used as it is. IsAllLine returns true for this theme.
 */
using System;
using TalviVan.pelicanstreasure;
namespace TalviVan.pearlofpolynesian
{
	public class PearlOfPolynesianSlotsClasses : SlotsClasses
	{
		public override Type GetThemeController()
		{
			return typeof (PearlOfPolynesianController);
		}
		public override Type GetRotationUnitHelper()
		{
			return typeof(AdjacentScatterRotationUnitHelper);
		}
		public override Type GetClassicRotationUnit()
		{
			return typeof(PearlOfPolynesianRotationUnit);
		}
		public override Type GetTriggerFreeSpin()
		{
			return typeof(PearlOfPolynesianTriggerFreeSpin);
		}
		public override bool IsAllLine()
		{
			return true;
		}
	}
	
}
