/*
 * Records a multiplier at a column and row; GetItemID maps it to an item ID of 100 plus the
 * multiplier, so 3 gives 103.
 */
namespace TalviVan
{
    public class MultiplierItem
    {
        public int Column { get; private set; }
        public int Row{ get; private set; }
        protected int Multiplier;

        public MultiplierItem(int column, int row, int multiplier)
        {
            Column = column;
            Row = row;
            Multiplier = multiplier;
        }

        public int GetItemID()
        {
            return 100 + Multiplier;
        }
    }
}
