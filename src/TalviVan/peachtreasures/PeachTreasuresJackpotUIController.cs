/*
 * Shows the jackpot tiers as fixed multiples of the total bet. For example, a bet of 200 shows
 * mini 1,000, minor 4,000, major 20,000 and grand 225,000. Any text that is not set is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresJackpotUIController: JackPotUIController
	{
		public override void RefreshJackpotBarOnBetChange()
		{
			if(null != mini_text)
			{
				mini_text.text = String.Format("{0:0,0}", ThemeSession.Instance.TotalBets * 5);
			}
			if(null != minor_text)
			{
				minor_text.text = String.Format("{0:0,0}", ThemeSession.Instance.TotalBets * 20);
			}
			if(null != major_text)
			{
				major_text.text = String.Format("{0:0,0}", ThemeSession.Instance.TotalBets * 100);
			}
			if(null != grand_text)
			{
				grand_text.text = String.Format("{0:0,0}", ThemeSession.Instance.TotalBets * 1125);
			}
		}
	}
}
