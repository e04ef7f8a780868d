/*
 * Collects the reel images to animate when free spins trigger. It walks columns left to right and
 * stops at the first column the spin result reports as holding neither the scatter symbol nor item
 * ID 2. It gathers each image in the earlier columns that shows either symbol.
 */
using EvleRio;
using TalviVan;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.goldenfrog{
	public class GoldenFrogFreeSpinHitPlayer : FreeSpinHitPlayer {
		protected override List<ItemImage> GetAnimationImagesAdjacent ()
		{
			List<ItemImage> list = new List<ItemImage>();
			for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
			{
				// Because of the break, a scatter in column 3 is ignored when column 2 has neither
				// symbol.
				if ((!spinResult.IsHaveItemInColumn(i, SCATTER_ID, new int[0]) && !spinResult.IsHaveItemInColumn(i, 2, new int[0])))
				{
					break;
				}
				for (int j = 0; j < spinResult.GetItemList(i).Count; j++)
				{
					ItemImage scaleImage = RotationController.Instance.GetItemImage(i, j);
					if ((scaleImage.Item.symbol.ItemID == SCATTER_ID) || (scaleImage.Item.symbol.ItemID == 2)) {
						list.Add(RotationController.Instance.GetItemImage(i, j));
					}
				}
			}
			return list;
		}
	}
}
