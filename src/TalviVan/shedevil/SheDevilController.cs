/*
 * Picks the reels to keep fixed during a SheDevil respin. While a respin runs or respins are left,
 * a column is fixed when every item in it has symbol ID 1; otherwise the set is empty.
 */
using System.Collections.Generic;
namespace TalviVan.shedevil
{
    public class SheDevilController : ThemeController
    {
        protected override HashSet<int> GetFixedRotationGroups(SpinResult result)
        {
            HashSet<int> rotationGroups = new HashSet<int>();
            if (ThemeSession.Instance.IsInRespin() || ThemeSession.Instance.ReSpinLeft>0)
            {
                for (int j = 0; j < ThemeConfigPool.GetCurrentConfig().Columns; j++)
                {
                    bool isFixed = true;
                    foreach (Item item in result.GetItemList(j))
                    {
                        // One other symbol makes the column spin. For example, five columns where
                        // only columns 1 and 3 are all ID 1 return {1, 3}. An empty column stays
                        // fixed.
                        if (item.symbol.ItemID != 1)
                        {
                            isFixed = false;
                        }
                    }
                    UnityEngine.Debug.Log("column" + j + "IsFixed :  " + isFixed);
                    if (isFixed)
                    {
                        rotationGroups.Add(j);
                    }
                }
            }
            UnityEngine.Debug.Log("返回GetFixedRotationGroups");
            return rotationGroups;
        }
    }
}
