/*
 * Stores two free-game settings in PlayerPrefs under keys built from the current theme name, the
 * upper-cased server name and a suffix: the wild replacement ID and whether the next free game is
 * super.
 */
using System;
using UnityEngine;
using EvleRio;
using EvviRex;

namespace TalviVan.goldenfrog
{
	public class GoldenFrog : MonoBehaviour
	{
		public static int GetWildID()
		{
			return PlayerPrefs.GetInt (Theme.CurrentThemeName + "_" + ServerHelper.GetServerName().ToUpper() + "_wildID",101);
		}

		#region 下次免费游戏是否为super
		/// <summary>
		/// 1 为 super
		/// 0 为 普通
		/// </summary>
		/// <param name="isSuper">Is super.</param>
		public static void SetIsSuper(int isSuper)
		{
			PlayerPrefs.SetInt (Theme.CurrentThemeName + "_" + ServerHelper.GetServerName().ToUpper() + "_IsSuper",isSuper);
		}
			
		/// <summary>
		/// Button index 0..5 returns 1..6 but stores 101..106, so index 0 stores 101, which is also
		/// GetWildID's default.
		/// </summary>
		public static int SetWildID(int BtnIndex)
		{
			int wildID = BtnIndex + 1;
			PlayerPrefs.SetInt (Theme.CurrentThemeName + "_" + ServerHelper.GetServerName().ToUpper() + "_wildID",wildID + 100);
			return wildID;
		}

		public static bool GetIsSuper()
		{
			// Any stored value other than 1 reads as false.
			return PlayerPrefs.GetInt (Theme.CurrentThemeName + "_" + ServerHelper.GetServerName().ToUpper() + "_IsSuper",0) == 1 ? true : false;
		}
		#endregion
	}
}
