/*
 * Calls ReplaceItems for the id pairs (2, 12) to (5, 15) when a free spin is active. The JSON
 * constructor checks only the free-spin state. The list constructor also requires the current
 * config's PlayingName to be "wolves" ignoring case, so under any other playing name it changes
 * nothing.
 */
using LitJson;

namespace TalviVan.wolves
{
    public class WolvesSpinResult : SpinResult
    {
        public WolvesSpinResult(JsonData data) : base(data)
        {

            if (ThemeSession.Instance.IsFreeSpin())
            {
                ReplaceItems(2, 12);
                ReplaceItems(3, 13);
                ReplaceItems(4, 14);
                ReplaceItems(5, 15);
            }
        }


        public WolvesSpinResult(System.Collections.Generic.List<System.Collections.Generic.List<Item>> itemList) : base(itemList)
        {
            if (ThemeSession.Instance.IsFreeSpin() && ThemeConfigPool.GetCurrentConfig().PlayingName.ToLower() == "wolves")
            {
                ReplaceItems(2, 12);
                ReplaceItems(3, 13);
                ReplaceItems(4, 14);
                ReplaceItems(5, 15);
            }
        }
    }
}
