/*
 * Resolves one display group's promotion_name entries against the loaded promotions. Only names
 * that match a promotion, regardless of letter case, are kept, stored with the spelling used in
 * the group JSON. A facebook group ignores its entries and always holds the single item
 * "facebook".
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
namespace EvleRio
{
	public class PromotionGroup
	{
		
        public PromotionGroup(JsonData jsonData, List<Promotion> promotionList)
        {
            this.group_items = new List<string>();
            group_type = JsonUtil.GetString(jsonData,"group_type");
            JsonData group_items = JsonUtil.GetJsonData(jsonData, "group_items");
            if (group_items != null)
            {
                for (int i = 0; i < group_items.Count; i++)
                {
                    string itemsName = JsonUtil.GetString(group_items[i], "promotion_name");
                    // Each promotion with a matching name adds the item once, so duplicate
                    // promotion names add it more than once.
                    foreach (var promotion in promotionList)
                    {
                        if (promotion.name.ToLower() == itemsName.ToLower())
                        {
                            this.group_items.Add(itemsName);
                        }
                    }
                }
            }
            // Runs after the loop, so any matched items are discarded for facebook groups.
            if (group_type == "facebook")
            {
                this.group_items.Clear();
                this.group_items.Add("facebook");
            }
        }

        public List<string> group_items { get; private set; }

        private string group_type;
	}
}
