/*
 * Holds a fixed reel cell coordinate; the constructor takes row first, then column, and only it
 * sets them.
 */
namespace TalviVan.twocan
{
    public class TwoCanItemPosition
    {
        public TwoCanItemPosition(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row {

            get;
            private set;
        }

        public int Column {

            get;
            private set;
        }
    }
}
