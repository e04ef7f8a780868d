/*
 * Reads one bonus entry from a JSON array: indexes 1 and 0 give the position, index 2 the type,
 * index 3 the coin text.
 */
using LitJson;
using EvleRio;

namespace TalviVan.moreheart
{
    public class BonusFeature
    {       
        public Position position;
        public string type;
        public string coins;
        public BonusFeature(JsonData jsonData)
        {
            position = new Position(int.Parse(jsonData[1].ToString()), int.Parse(jsonData[0].ToString()));
            type = jsonData[2].ToString();
            coins = jsonData[3].ToString();
            // In free spin, every column 2 bonus is moved to column 2, row 0.
            if (ThemeSession.Instance.IsFreeSpin()&&position.Column==2)
            {
                position = new Position(2, 0);
            }
        }
    }
}
