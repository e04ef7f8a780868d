/*
 * Limits free spin hit animation to scatter hits. The spin's hit lines are merged into adjacent
 * groups, and the reel image at each position of every group whose item is SCATTER_ID is
 * collected. A spin with no scatter group yields an empty list.
 */
using System.Collections.Generic;
using TalviVan;
using UnityEngine;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoFreeSpinHitPlayer : FreeSpinHitPlayer
	{
		protected override List<ItemImage> GetAnimationImagesAdjacent() 
		{
			List<ItemImage> animationImages = new List<ItemImage>();

			List<AdjacentHitLine> adjacentHitLines = AdjacentHitLine.AggregateHitLines(spinResult.HitLines);
			foreach (AdjacentHitLine adjacentHitLine in adjacentHitLines) 
			{
				if (adjacentHitLine.GetItemID() == SCATTER_ID) 
				{
					foreach (Position position in adjacentHitLine.GetItems())
					{
						animationImages.Add(RotationController.Instance.GetItemImage(position));
					}
				}
			}

			return animationImages;
		}
	}
}
