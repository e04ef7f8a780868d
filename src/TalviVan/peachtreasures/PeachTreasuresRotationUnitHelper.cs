/*
 * During free spins, column 4 never speeds up; in every other case no column is marked that way.
 */
namespace TalviVan.peachtreasures
{
	public class PeachTreasuresRotationUnitHelper : AnyScatterRotationUnitHelper
	{
		protected override bool IsColumnNeverSpeedUp(int column)
		{
			if (ThemeSession.Instance.IsFreeSpin() && column == 4)
			{
				return true;
			}
			return false;
		}
	}
}
