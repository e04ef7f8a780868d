/*
 * Marks item 0 as special when any hit line in the spin includes it, and then returns that id and
 * the sound name run; otherwise both results are empty. IsSpecialItemHitLine only checks whether
 * GetHitLineItemPositions returns at least one position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoSpecialHitLineItemsPlayer : SpecialHitLineItemsPlayer 
	{      
		protected override List<int> GetSpecialItemIds()
		{
			if (IsSpecialItemHitLine(0))
			{
				return new List<int>(){0};
			}

			return new List<int>();
		}

		protected override string GetSoundName()
		{
			if (IsSpecialItemHitLine(0))
			{
				return "run";
			}

			return string.Empty;
		}

		private bool IsSpecialItemHitLine(int itemID) 
		{
			List<Position> positions = GetHitLineItemPositions(spinResult, itemID);
			if (positions.Count < 1) 
			{
				return false;
			}
			return true;
		}
	}
}
