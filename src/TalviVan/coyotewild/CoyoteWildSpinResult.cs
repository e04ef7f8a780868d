/*
 * Spin result that, when built from server JSON during a free spin, turns each symbol into the one
 * whose id is 12 higher.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TalviVan.coyotewild
{	
	public class CoyoteWildSpinResult : SpinResult {
        public CoyoteWildSpinResult(JsonData data) : base(data) {
            if (ThemeSession.Instance.IsFreeSpin()) {
                ItemList = FreeSpinItemList(ItemList);
            }
        }
        
        /// <summary>
        /// The list-based constructors leave the symbols as given, whatever the session state.
        /// </summary>
        public CoyoteWildSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin): base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin) { }

        public CoyoteWildSpinResult(List<List<Item>> itemList): base(itemList) {
        }
			
		/// <summary>
		/// Works in place, because temp is the same list as ItemList. Example: an item with id 3
		/// becomes symbol 15 when GetSymbol(15) returns one, and stays as it is when it returns
		/// null.
		/// </summary>
		private List<List<Item>> FreeSpinItemList(List<List<Item>> itemList){
			List<List<Item>> temp = itemList;
			for(int i=0;i<temp.Count;++i){
				for(int j=0;j<temp[i].Count;++j){
					Symbol symbol = SlotsResourcesLoader.GetSymbol(temp[i][j].symbol.ItemID + 12);
					if (symbol != null)
                        temp[i][j] = new Item(symbol);
				}
			}
			return temp;
		}
	}
}
