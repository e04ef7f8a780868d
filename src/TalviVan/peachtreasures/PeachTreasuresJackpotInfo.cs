/*
 * Jackpot info that ignores its JSON and returns zero for all four tiers. The displayed tier
 * values come from bet multiples in PeachTreasuresJackpotUIController instead.
 */
using LitJson;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresJackpotInfo : IJackpotInfo
	{
		public PeachTreasuresJackpotInfo(JsonData data)
		{
		}

		public long GetGrandValue()
		{
			return 0;
		}

		public long GetMajorValue()
		{
			return 0;
		}

		public long GetMiniValue()
		{
			return 0;
		}

		public long GetMinorValue()
		{
			return 0;
		}
	}
}
