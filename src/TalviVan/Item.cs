namespace TalviVan
{
    /// <summary>
    /// One reel cell holding a symbol; a clone shares the same Symbol and resets the offset.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// item offset rows, normal situation is 0, used by cascading animation.
        /// </summary>
        public int OffsetRows { get; set; }

        public Symbol symbol;

        public Item(Symbol symbol)
        {
            this.symbol = symbol;
            this.OffsetRows = 0;
        }

        public string ToString()
        {
            return "(" + symbol.ItemID + ", " + symbol.Rows + ", " + OffsetRows + ")";
        }

        public Item Clone()
        {
            return new Item(symbol);
        }
    }
}
