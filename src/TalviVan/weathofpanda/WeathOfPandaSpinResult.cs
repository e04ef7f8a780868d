/*
 * Parses one spin result. Outside free spins it reads "panda_item_positions" into
 * pandaItemPositions and keeps base.ItemList as newItemLists, which the rotation unit rewrites. In
 * free spins the positions stay empty and every item with id 8 to 10 becomes symbol id 1. The
 * list-based constructor leaves both the positions and newItemLists empty.
 */
using System.Collections.Generic;
using LitJson;
using TalviVan;

namespace TalviVan.weathofpanda
{
	public class WeathOfPandaSpinResult: SpinResult
	{
		private List<List<Item>> newItemLists;
        public WeathOfPandaSpinResult(JsonData data) :base(data)
		{
            pandaItemPositions = new List<WeathOfPandaItemPosition>();

			// The free-spin state is read once during construction, so it decides which branch the
			// result takes.
			if (!ThemeSession.Instance.IsFreeSpin ()) {
                pandaItemPositions = GetItemPostions(JsonUtil.GetJsonData(data, "panda_item_positions"));
				newItemLists = base.ItemList;
			}
			else{
				ItemList = FreeSpinReplaceWild(ItemList);
			}
		}

		public WeathOfPandaSpinResult(List<List<Item>> itemList): base(itemList)
		{
			pandaItemPositions = new List<WeathOfPandaItemPosition>();
			newItemLists = new List<List<Item>> ();
		}

        public List<WeathOfPandaItemPosition> pandaItemPositions { get; private set; }

        private static List<WeathOfPandaItemPosition> GetItemPostions(JsonData itemPositions)
		{
            List<WeathOfPandaItemPosition> itemPostionList = new List<WeathOfPandaItemPosition>();
			for (int i = 0; i < itemPositions.Count; i++)
			{
				JsonData obj = itemPositions[i];
                // Each JSON entry is ordered column first, then row. For example, [3, 1] becomes
                // Row 1, Column 3.
                WeathOfPandaItemPosition itemPostion = new WeathOfPandaItemPosition((int) obj[1], (int) obj[0]);
                itemPostionList.Add(itemPostion);
			}
			return itemPostionList;
		}

		public List<Item> GetNewItemList(int column)
		{
			// Outside free spins this returns the stored column list. In free-spin results
			// newItemLists is never assigned, which is why the rotation unit calls this only
			// outside free spins.
			return newItemLists [column];
		}

		private List<List<Item>> FreeSpinReplaceWild(List<List<Item>> itemList)
		{
			// This is the same list object as the argument, so the replacement edits the passed-in
			// lists in place.
			List<List<Item>> newItemList = itemList;
			for (int i = 0; i < newItemList.Count; i++)
			{
				for (int j = 0; j < newItemList [i].Count; j++)
				{
					if (newItemList [i] [j].symbol.ItemID >= 8 && newItemList [i] [j].symbol.ItemID <= 10)
					{
						Symbol tempSymbol = SlotsResourcesLoader.GetSymbol (1);
						newItemList [i] [j] = new Item (tempSymbol);
					}
				}
			}
			return newItemList;
		}
	}
}
