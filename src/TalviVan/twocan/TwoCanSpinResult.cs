/*
 * Adds to the spin result the wild cells the server reported for a free spin and the symbol IDs
 * that stood there. The JSON constructor, only during a free spin, reads wild_positions. It then
 * overwrites each listed cell in ItemList with an item for symbol 1 and stores the old ID in
 * originID at the same index. The list-based constructor leaves both lists empty.
 */
using LitJson;
using EvleRio;
using System.Collections.Generic;
using UnityEngine;
namespace TalviVan.twocan
{
    public class TwoCanSpinResult : SpinResult
    {
        public TwoCanSpinResult(JsonData data) : base(data)
        {
            wild_positions = new List<TwoCanItemPosition>();
            originID = new List<int>();
            if (ThemeSession.Instance.IsFreeSpin())
            {
                wild_positions.AddRange(GetWildPositions(JsonUtil.GetJsonData(data, "wild_positions")));
                ItemList = ReplaceWild(ItemList);
            }

        }

        public TwoCanSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            wild_positions = new List<TwoCanItemPosition>();
            originID = new List<int>();
        }

        public List<TwoCanItemPosition> wild_positions {

            get;
            private set;
        }

        //存储replace前的ID
        public List<int> originID;
        /// <summary>
        /// 从数据对象中获取转换后wild在转盘中的位置.
        /// </summary>
        /// <returns>The positions.</returns>
        /// <param name="jsonData">Json data.</param>
        List<TwoCanItemPosition> GetWildPositions(JsonData jsonData){
            List<TwoCanItemPosition> wildPositionList = new List<TwoCanItemPosition> ();
            if (jsonData.Count < 1) {
                return wildPositionList;
            }
            for (int i = 0; i < jsonData.Count; i++) {
                JsonData data = jsonData [i];
                // Each entry is read as [column, row]: index 0 becomes Column and index 1 becomes
                // Row, so [2, 1] gives Column 2, Row 1.
                TwoCanItemPosition itemPosition = new TwoCanItemPosition ((int)data [1], (int)data [0]);
                wildPositionList.Add (itemPosition);
            }
            return wildPositionList;
        }
        //服务器不返回Wild位置, 并且需要返回被替换的symbol_ID
        List<List<Item>> ReplaceWild(List<List<Item>> ItemList)
        {
            if (wild_positions.Count < 1)
            {
                return ItemList;
            }
            // This is the same list object, so the base ItemList is changed in place; cells are
            // addressed as [column][row].
            List<List<Item>> originItemImages = ItemList;
            foreach(TwoCanItemPosition i in wild_positions)
            {
                originID.Add(originItemImages[i.Column][i.Row].symbol.ItemID);
                Symbol th = SlotsResourcesLoader.GetSymbol(1);
                originItemImages[i.Column][i.Row] = new Item(th);
            }
            return originItemImages;
        }
    }
}
