/*
 * Computes the four jackpot values as a base plus an increment from the server data. The mini,
 * minor and major bases are 5, 10 and 100 times the total bet, read once when the object is built.
 * Grand uses a fixed base plus the value stored under grand. For example, a total bet of 1,000
 * with minor_increased 250 gives a minor value of 10,250.
 */
using LitJson;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyJackpotInfo : IJackpotInfo
	{
		private long increase_mini;
		private long increase_minor;
		private long increase_major;
		private long increase_grand;

		/// <summary>
		/// Field initializers run before the constructor body, so later bet changes need a new
		/// instance to take effect.
		/// </summary>
		private readonly long mini_base = 5 * ThemeSession.Instance.TotalBets;
		private readonly long minor_base = 10 * ThemeSession.Instance.TotalBets;
		private readonly long major_base = 100 * ThemeSession.Instance.TotalBets;
		private readonly long grand_base  = 1000000000;
		public GloriousLibertyJackpotInfo(JsonData Info){
			this.increase_mini=JsonUtil.GetLong(Info, "mini_increased");
			this.increase_minor=JsonUtil.GetLong(Info, "minor_increased");
			this.increase_major=JsonUtil.GetLong(Info, "major_increased");
			this.increase_grand=JsonUtil.GetLong(Info, "grand");
		}


		public long GetGrandValue ()
		{
			return grand_base + increase_grand;
		}

		public long GetMiniValue ()
		{
			return mini_base + increase_mini ;
		}

		public long GetMinorValue ()
		{
			return minor_base + increase_minor;
		}

		public long GetMajorValue ()
		{
			return major_base + increase_major;
		}
	}
}
