/*
 * Extends the spin result with the wild multiplier fields read from the spin JSON; results built
 * from an item list get multiplier 0 and no wild rewards.
 */
using System.Collections.Generic;
using LitJson;
using TalviVan;
using UnityEngine;

namespace TalviVan.fortune88
{
    public class Fortune88SpinResult : SpinResult
    {
        public int wild_multiplier { get; private set; }
        public bool wild_rewards { get; private set; }
        public List<List<List<int>>> diceLists { get; private set; }
        public Fortune88SpinResult(JsonData data) : base(data)
        {

            wild_multiplier = JsonUtil.GetInt(data, "wild_multiplier", 0);
            // Any value other than "false", ignoring case, counts as true; a missing key falls
            // back to "false".
            wild_rewards = JsonUtil.GetString(data, "wild_rewards", "false").ToLower() != "false";
        }

        public Fortune88SpinResult(List<List<Item>> itemList) : base(itemList)
        {

            wild_multiplier = 0;
            wild_rewards = false;
        }


    }
}
