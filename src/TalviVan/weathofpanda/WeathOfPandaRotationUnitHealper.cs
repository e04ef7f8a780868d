/*
 * Supplies this theme's reel rules: ids 101 to 104 count as scatters, and two decisions depend on
 * the server's panda positions. Those are whether the last reel speeds up and which per-column
 * scatter sound plays. Both return "no" during free spins.
 */
using System.Collections.Generic;

namespace TalviVan.weathofpanda
{
	public class WeathOfPandaRotationUnitHealper : IRotationUnitHelper
	{
		protected int GetLeastCount()
		{
			return 5;
		}

        public bool IsScatter(int itemId)
		{
            return itemId >= 101 && itemId <= 104;
		}

        public int CountScatter(List<Item> itemList)
		{
			int count = 0;
			foreach (Item item in itemList)
			{
                if (IsScatter(item.symbol.ItemID))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Only column 4 or higher can speed up, and it needs at least four positions. Five
		/// positions always speed it up. With exactly four, it speeds up only if the last listed
		/// position is not in column 4. For example, positions in columns 0, 1, 2 and 3 speed up
		/// column 4, but positions in columns 0, 1, 2 and 4 do not.
		/// </summary>
		public bool IsSpeedUp(SpinResult result, int column)
		{
			WeathOfPandaSpinResult weathOfPandaSpinResult = (WeathOfPandaSpinResult)result;
			if (IsColumnNeverSpeedUp(result, column))
			{
				return false;
			}
			if (result == null)
			{
				return false;
			}
			if (ThemeSession.Instance.IsFreeSpin())
			{
				return false;
			}
			if (column < 4)
			{
				return false;
			}
			if (weathOfPandaSpinResult.pandaItemPositions.Count < 4)
			{
				return false;
			}
			if (weathOfPandaSpinResult.pandaItemPositions.Count == 5)
			{
				return true;
			}
			if (weathOfPandaSpinResult.pandaItemPositions[weathOfPandaSpinResult.pandaItemPositions.Count - 1].Column == 4)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 返回在某棵停止时 scatter的声音 若不存在 则返回null
		/// </summary>
		/// <returns>The scatter sound.</returns>
		/// <param name="spinResult">Spin result.</param>
		/// <param name="column">Column.</param>
		public string GetScatterSound (SpinResult spinResult, int column)
		{
			WeathOfPandaSpinResult weathOfPandaSpinResult = (WeathOfPandaSpinResult)spinResult;
			if (spinResult == null)
			{
				return null;
			}
			if (ThemeSession.Instance.IsFreeSpin())
			{
				return null;
			}
			// The position list is indexed by column number, so a column past the end of the list
			// has no sound.
			if (column > weathOfPandaSpinResult.pandaItemPositions.Count -1)
			{
				return null;
			}
			// The sound plays only when the position at index `column` lies in that same column.
			// For example, stopping column 2 with positions in columns 0, 1 and 2 gives
			// "scatter_3".
			if (weathOfPandaSpinResult.pandaItemPositions[column].Column != column)
			{
				return null;
			}
			return "scatter_"+ (column + 1);
		}

		protected bool IsColumnNeverSpeedUp(SpinResult result, int column)
		{
			return false;
		}

		public bool IsAdjacent()
		{
			return false;
		}

		public string GetFastStopScatterSound(SpinResult result)
		{
            return string.Empty;
		}
	}
}
