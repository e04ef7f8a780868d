/*
 * Saves the chosen total bet per theme and server in PlayerPrefs, and restores it only when it is
 * still one of the offered bet values.
 */
using UnityEngine;
using LitJson;
using EvleRio;
using System;
using System.Linq;

namespace TalviVan
{
    public class TotalBet
    {
        public static long GetSavedTotalBets(long[] totalBetsList)
        {
            // The key is the theme name, an underscore, the upper-case server name and _TotalBets,
            // and SaveTotalBets must build the same key; a missing key reads as "0", and
            // Convert.ToInt64 throws on non-numeric text.
            long savedTotalBet = Convert.ToInt64(PlayerPrefs.GetString(ThemeManager.GetInstance().GetThemeName() + "_" + ServerHelper.GetServerName().ToUpper() + "_TotalBets", "0"));
            // Example with the list {100, 200, 500}: a saved 200 returns 200, while a saved 300 or
            // a missing value falls back to index 0, which is 100; the list must not be empty.
            if (totalBetsList.Contains(savedTotalBet))
            {
                return savedTotalBet;
            }
            return totalBetsList[0];
        }

        public static void SaveTotalBets()
        {
            PlayerPrefs.SetString(ThemeManager.GetInstance().GetThemeName() + "_" + ServerHelper.GetServerName().ToUpper() + "_TotalBets", ThemeSession.Instance.TotalBets.ToString());
        }
    }
}
