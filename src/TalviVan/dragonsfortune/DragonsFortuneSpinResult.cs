/*
 * Spin result that reads the dragon_lines column indices from the server JSON, keeps them in
 * dragon_line for the rotation unit, and fills each listed column with symbol 14.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneSpinResult : SpinResult {

		public List<int> dragon_line = new List<int>();

		public DragonsFortuneSpinResult(JsonData data) : base (data){
			dragon_line = new List<int>();
			JsonData dragonLine = JsonUtil.GetJsonData(data,"dragon_lines");
			for (int i = 0; i < dragonLine.Count; i++) {
				dragon_line.Add((int)dragonLine[i]);
				ItemList = ReplaceDragon(ItemList,(int)dragonLine[i]);
				
			}
		}

		/// <summary>
		/// dragon_line stays empty here, so no dragon plays for results built from a list.
		/// </summary>
		public DragonsFortuneSpinResult(List<List<Item>> itemList): base(itemList) {
			dragon_line = new List<int>();
		}

		/// <summary>
		/// Overwrites every row of the column in place; with dragon_lines [2], all of column 2
		/// becomes symbol 14. A column index outside ItemList throws.
		/// </summary>
		private List<List<Item>> ReplaceDragon(List<List<Item>> itemList,int col){
			List<List<Item>> temp = ItemList;
			for(int i=0;i<temp[col].Count;i++){
				Symbol symbol = SlotsResourcesLoader.GetSymbol(14);
				Item item = new Item(symbol);
				temp[col][i] = item;
			}
			return temp;
		}

	}

}
