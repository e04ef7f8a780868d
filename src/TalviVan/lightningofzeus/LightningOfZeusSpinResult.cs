/*
 * Passes every constructor straight to SpinResult. FreeSpinReplaceWild rewrites a grid in place,
 * replacing each item whose symbol ID is 2 with a new Item built from symbol 13.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusSpinResult : SpinResult
	{
		public LightningOfZeusSpinResult(JsonData data) : base(data)
		{

		}

		public LightningOfZeusSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins,
			int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
		{
		}

		public LightningOfZeusSpinResult(List<List<Item>> itemList) : base(itemList)
		{

		}

		public void FreeSpinReplaceWild(List<List<Item>> itemList)
		{
			int freeWild = 13; //普通闪电Id
			for (int i = 0; i < itemList.Count; i++)
			{
				for (int j = 0; j < itemList[i].Count; j++)
				{
					// A column holding IDs 2, 5, 2 becomes 13, 5, 13; other items are left
					// unchanged.
					if (itemList[i][j].symbol.ItemID == 2)
					{
						Symbol symbol = SlotsResourcesLoader.GetSymbol(freeWild);
						itemList[i][j] = new Item(symbol);
					}
				}
			}

		}
	}
}
