/*
 * Treats item IDs 0 and 1 as scatters and picks a scatter sound as each column stops. The sound is
 * named after the running scatter count, as long as enough columns remain to reach the minimum
 * count.
 */
namespace TalviVan.kingofsunset
{
    public class KingOfSunsetRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        public override bool IsScatter(int itemId)
        {
            return itemId == 0 || itemId == 1;
        }

        public override string GetScatterSound(SpinResult spinResult, int column)
        {
            // A column with no scatter of its own plays no sound, even if earlier columns had
            // some.
            if (CountScatter(spinResult.GetItemList(column)) == 0) return null;
            int totalScatter = 0;
            for (int i = 0; i <= column; i++)
            {
                totalScatter += CountScatter(spinResult.GetItemList(i));
            }

            // Counts each remaining column as a possible extra scatter. With 5 columns, column 2
            // and 2 scatters so far, this is 2 + (5 - 2 - 1) = 4.
            int reachedCount = totalScatter + (ThemeConfigPool.GetCurrentConfig().Columns - column - 1);
            if (reachedCount >= GetLeastCount())
            {
                return "scatter_" + totalScatter;
            }

            return null;
        }
    }
}
