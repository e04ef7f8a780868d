/*
 * Theme controller for the fast-cash variant. After the base update, a fast-money hit is credited
 * to the user's coins and to the session's bonus coins. During a respin, or while respins remain,
 * every column made entirely of item ID 1 is reported as fixed.
 */
using System.Collections.Generic;


namespace TalviVan.shedevil_fast
{
    public class SheDevilFastController : ThemeController
    {

        protected override void UpdateSpinResultData(SpinResult result)
        {
            base.UpdateSpinResultData(result);
            // The base update runs even for a null result; only the fast-money handling is
            // skipped.
            if (result == null)
            {
                return;
            }
            // Assumes the result is a SheDevilFastSpinResult; any other type throws.
            SheDevilFastSpinResult sheDevilResut = (SheDevilFastSpinResult)result;
            if (sheDevilResut.IsHitFastMontey())
            {
                EvleRio.UserData.user.AddCoins(sheDevilResut.fastMoney.FastMoney_Coin);
                ThemeSession.Instance.AddBonusCoins(sheDevilResut.fastMoney.FastMoney_Coin);
            }

        }

        protected override HashSet<int> GetFixedRotationGroups(SpinResult result)
        {
            HashSet<int> fixed_groups = new HashSet<int>();
            if (ThemeSession.Instance.IsInRespin() || ThemeSession.Instance.ReSpinLeft > 0)
            {
                for (int j = 0; j < ThemeConfigPool.GetCurrentConfig().Columns; j++)
                {
                    bool isFixed = true;
                    // One non-1 item clears the flag. A column with no items stays fixed.
                    foreach (Item item in result.GetItemList(j))
                    {
                        if (item.symbol.ItemID != 1)
                        {
                            isFixed = false;
                        }
                    }
                    UnityEngine.Debug.Log("column" + j + "IsFixed :  " + isFixed);
                    if (isFixed)
                    {
                        fixed_groups.Add(j);
                    }
                }
            }
            return fixed_groups;
        }
    }
}
