/*
 * During free spins, both constructors call ReplaceItems(1, 13) once base parsing is done. The
 * list-based constructor also requires the current config's PlayingName to equal lions100,
 * ignoring case, while the JSON one does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TalviVan.lions100
{
    public class Lions100SpinResult : SpinResult
    {

        public Lions100SpinResult(JsonData data) : base(data) {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                ReplaceItems(1, 13);
            }
        }
        public Lions100SpinResult(List<List<Item>> itemList) : base(itemList) {
            if (ThemeSession.Instance.IsFreeSpin() && ThemeConfigPool.GetCurrentConfig().PlayingName.ToLower() == "lions100")
            {
                ReplaceItems(1, 13);
            }
        }
    }
}
