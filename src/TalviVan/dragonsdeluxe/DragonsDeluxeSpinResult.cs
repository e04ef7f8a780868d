/*
 * Spin result that, during a free spin, swaps each symbol with id 1 for the symbol whose id is
 * saved under free_wild_id, the value the choose popup stores for the chosen count. The JSON
 * constructor writes the swapped list back to ItemList.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TalviVan.dragonsdeluxe
{
	public class DragonsDeluxeSpinResult :SpinResult
	{
		public DragonsDeluxeSpinResult (JsonData data) : base(data)
		{
			Debug.Log ("DragonsDeluxeSpinResult(JsonData data) ");
			if (ThemeSession.Instance.IsFreeSpin ()) {
				Debug.Log ("ThemeSession.Instance.IsFreeSpin()" + ThemeSession.Instance.IsFreeSpin ());
				ItemList = FreeSpinReplaceWild (ItemList);
			}
		}

		/// <summary>
		/// totalWins is widened to long for the base constructor.
		/// </summary>
		public DragonsDeluxeSpinResult (List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin) : base (itemList, hitLines, (long)totalWins, freeSpinCount, chooseFreeSpin) 
		{
			Debug.Log ("DragonsDeluxeSpinResult(List<List<Item>> itemList, List<HitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin)");
			if (ThemeSession.Instance.IsFreeSpin ()) {
				Debug.Log ("ThemeSession.Instance.IsFreeSpin()" + ThemeSession.Instance.IsFreeSpin ());
				// FreeSpinReplaceWild changes the inner lists of itemList in place, so the swap
				// reaches the lists the caller passed in.
				itemList = FreeSpinReplaceWild (itemList);
			}
		}

		public DragonsDeluxeSpinResult (List<List<Item>> itemList) : base (itemList) 
		{
			Debug.Log ("DragonsDeluxeSpinResult(List<List<Item>> itemList)");
			if (ThemeSession.Instance.IsFreeSpin ()) {
				Debug.Log ("ThemeSession.Instance.IsFreeSpin()" + ThemeSession.Instance.IsFreeSpin ());
				itemList = FreeSpinReplaceWild (itemList);
			}
		}

		/// <summary>
		/// temp is the same list as itemList, so each id-1 slot is overwritten in place with a new
		/// Item. Example: with 15 saved, every id-1 item becomes symbol 15; with nothing saved,
		/// GetSymbol(1) is used and the id stays 1.
		/// </summary>
		private   List< List<Item>> FreeSpinReplaceWild(List<List<Item>> itemList)
		{

			List< List<Item>> temp=itemList;

			for (int i = 0; i < temp.Count; i++) {

				for (int j = 0; j < temp [i].Count; j++) {

					if (temp [i] [j].symbol.ItemID == 1) {

						Debug.Log ("当前应替换的item:" + PlayerPrefs.GetInt ("free_wild_id", 1));

						Symbol symbol = SlotsResourcesLoader.GetSymbol (PlayerPrefs.GetInt ("free_wild_id", 1));
						temp [i] [j]=new Item (symbol);
					}

				}

			}

			return temp;
		}

	}
}
