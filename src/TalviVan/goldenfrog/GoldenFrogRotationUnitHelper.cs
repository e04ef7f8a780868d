/*
 * Treats item IDs 0 and 2 as scatters for adjacent-scatter reel handling.
 */
using UnityEngine;
using EvleRio;
namespace TalviVan.goldenfrog
{
	public class GoldenFrogRotationUnitHelper : AdjacentScatterRotationUnitHelper
	{
		public override bool IsScatter (int itemId)
		{
			return itemId == 0 || itemId == 2;
		}
	}
}
