/*
 * Wraps SpinResultList with pass-through constructors. It also holds a private FreeSpinReplaceWild
 * that replaces every symbol-2 item in a grid with a new symbol-13 item, in place.
 */
using System.Collections.Generic;
using LitJson;


namespace TalviVan.lightningofzeus {
	public class LightningOfZeusSpinResultList : SpinResultList {
		public LightningOfZeusSpinResultList(JsonData data) : base(data) {
		}

		public LightningOfZeusSpinResultList(List<SpinResult> spinResultList, int respinCount) : base(spinResultList,
			respinCount) {
		}

		private void FreeSpinReplaceWild(List<List<Item>> itemList) {
			int freeWild = 13; //普通闪电Id
			for (int i = 0; i < itemList.Count; i++) {
				for (int j = 0; j < itemList[i].Count; j++) {
					if (itemList[i][j].symbol.ItemID == 2) {
						Symbol symbol = SlotsResourcesLoader.GetSymbol(freeWild);
						itemList[i][j] = new Item(symbol);
					}
				}
			}
		}
	}
}
