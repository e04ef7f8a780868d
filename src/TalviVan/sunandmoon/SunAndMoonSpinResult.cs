using System.Collections.Generic;
using LitJson;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// A spin result with the cells where a bonus (pyramid, symbol 2) lands over the drawn symbol:
    /// bonus_positions, [column, row] pairs; none where the reply has no such key.
    /// </summary>
    public class SunAndMoonSpinResult : SpinResult
    {
        public List<int[]> bonus_positions = new List<int[]>();

        public SunAndMoonSpinResult(JsonData data) : base(data)
        {
            JsonData positions = JsonUtil.GetJsonData(data, "bonus_positions");
            for (int i = 0; positions != null && i < positions.Count; i++)
            {
                bonus_positions.Add(JsonUtil.TransformJArrayToIntArray(positions[i]));
            }
        }

        public SunAndMoonSpinResult(List<List<Item>> itemList) : base(itemList)
        {
        }
    }
}
