/*
 * Decides per column whether the reels speed up. It requires a scatter in every earlier column
 * with no gap, and it never speeds up columns 3 and 4.
 */
namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusRotationUnitHelper : AdjacentScatterRotationUnitHelper
	{ 

		public override bool IsSpeedUp(SpinResult result, int column)
		{
			if (IsColumnNeverSpeedUp(result, column)) return false;
			if (result == null) return false;

			int scatterColumns = 0;
			for (int i = 0; i < column; i++)
			{
				if (CountScatter(result.GetItemList(i)) > 0)
				{
					scatterColumns++;
				}
			}

			// With a least count of 3, column 2 speeds up when columns 0 and 1 both hold a
			// scatter, since 2 >= 3 - 1.
			if (scatterColumns == column)
			{
				return scatterColumns >= GetLeastCount() - 1 && column != 3 && column != 4;
			}
			else
			{
				return false;
			}
		}
		
	}
}
