/*
 * Holds one bonus feature entry of a spin: its reel column, row, type text and reward text. All
 * four are set once, in the constructor.
 */
namespace TalviVan.beyondoasis
{
    public class BeyondOasisBonusFeature
    {
        public BeyondOasisBonusFeature(int col, int row, string type, string reward)
        {
            this.col = col;
            this.row = row;
            this.type = type;
            this.reward = reward;
        }

        public int col { get; private set; }

        public int row { get; private set; }

        public string type { get; private set; }

        public string reward { get; private set; }
    }
}
