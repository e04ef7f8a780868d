/*
 * Marks columns 3 and 4 as never sped up and returns false for every other column.
 */
namespace TalviVan.pelicanstreasure
{
	public class PelicansTreasureRotationUnitHelper:AdjacentScatterRotationUnitHelper
	{
		protected override bool IsColumnNeverSpeedUp(SpinResult result, int column)
		{
			if (column == 3 || column == 4)
			{
				return true;
			}
			return false;
		}
	}
}
