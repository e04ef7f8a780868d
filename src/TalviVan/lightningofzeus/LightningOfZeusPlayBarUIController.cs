/*
 * Decides which reel positions stay fixed. Only when column 0 is entirely item 2 or item 13 does
 * it return the positions of every wild, item 13 and item 2; otherwise, including for a null
 * result, it returns an empty list.
 */
using System.Collections.Generic;


namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusPlayBarUIController : PlayBarUIController
	{
		private const int WILD_ID = 1; //百搭
		private const int ZEUS_FREE_ID = 13;//普通闪电
		private const int ZEUS_ID = 2;//闪电后期

		protected override List<Position> GetFixedItems(SpinResult spinResult)
		{
			UnityEngine.Debug.Log("GetFixedItems:" + spinResult);
			if (spinResult == null) return new List<Position>();
			if (spinResult.IsFullItemInColumn(0, ZEUS_ID) || spinResult.IsFullItemInColumn(0, ZEUS_FREE_ID))
			{
				UnityEngine.Debug.Log("获取固定itempos");
				List<Position> wildPositions = spinResult.FindItemPositions(WILD_ID);
				List<Position> zeusFreePositions = spinResult.FindItemPositions(ZEUS_FREE_ID);
				List<Position> zeusPositions = spinResult.FindItemPositions(ZEUS_ID);

				// The combined list holds wilds first, then item 13, then item 2, all appended
				// onto the list returned for wilds.
				wildPositions.AddRange(zeusFreePositions);
				wildPositions.AddRange(zeusPositions);
				return wildPositions;
			}
			return new List<Position>();

		}
	}
}
