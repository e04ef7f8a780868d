/*
 * Displays this theme's four jackpot amounts. The mini, minor and major labels start at 5, 10 and
 * 100 times the total bet and are refreshed from the session's jackpot info when the bet changes.
 * The grand label starts at the session's grand value, climbs every step seconds, and drops to a
 * fixed base after a grand win.
 */
using UnityEngine;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyJackPotUIController : JackPotUIController
	{


		long increase_grand = ((GloriousLibertyJackpotInfo)ThemeSession.Instance.GetJackpotInfo ()).GetGrandValue () ;
		/// <summary>
		/// Field initializers run once, when the component is constructed, so these bases keep the
		/// total bet of that moment.
		/// </summary>
		long mini_base = 5*ThemeSession.Instance.TotalBets;
		long minor_base = 10*ThemeSession.Instance.TotalBets;
		long major_base = 100*ThemeSession.Instance.TotalBets;
		long grand_base = 1000000000;
		long increase_time;
		void Start()
		{
			// Amount added to the grand label on each tick; for example, a step of 0.1 gives 950.
			increase_time = (long)(9500*step);
		}
		public override void RefreshJackpotBarOnBetChange ()
		{
			ChangeJackpotBar ();
		}
		void ChangeJackpotBar()
		{
			if (mini_text != null) {
				addMiniCoins.SetLabelCoins (ThemeSession.Instance.GetJackpotInfo ().GetMiniValue());
			}
			if (minor_text != null){
				addMinorCoins.SetLabelCoins (ThemeSession.Instance.GetJackpotInfo ().GetMinorValue());
			}
			if (major_text != null) {
				addMajorCoins.SetLabelCoins (ThemeSession.Instance.GetJackpotInfo ().GetMajorValue());
			}
		}
		protected override void InitJackpotBarValue () {
			if (mini_text != null) {
				addMiniCoins.SetLabelCoins (mini_base);
			}
			if (minor_text != null) {
				addMinorCoins.SetLabelCoins (minor_base);
			}
			if (major_text != null) {
				addMajorCoins.SetLabelCoins (major_base);
			}
			if (grand_text != null) {
				addGrandCoins.SetLabelCoins (increase_grand);
			}
		}
		public override void RefreshJackpotBarByTime ()
		{
			base.RefreshJackpotBarByTime ();
			timer+= UnityEngine.Time.deltaTime;
			if (timer >= step) {
				timer = 0;
				increase_grand+= increase_time;
				addGrandCoins.SetLabelCoins (increase_grand);
			}
		}
		public override void ResetJackpot (JackpotType jackpotResult)
		{
			base.ResetJackpot (jackpotResult);
			if (jackpotResult == JackpotType.GRAND) {
				increase_grand = grand_base;
				addGrandCoins.SetLabelCoins (grand_base);
			}
		}
	}
}
