/*
 * Turns the display_groups array of a promotion payload into PromotionGroup objects and drops
 * groups with nothing to show. A facebook group is skipped entirely once the account is bound,
 * checked through UserData.faceBook when the object is built. IsOnlyThemeSale inspects the built
 * groups together with the PromotionData singleton's list.
 */
using System.Collections.Generic;
using LitJson;
namespace EvleRio
{
	public class PromotionDisplayGroup
	{
		
        public PromotionDisplayGroup(JsonData jsonData, List<Promotion> promotionList)
        {
            this.promotionGroups = new List<PromotionGroup>();
            // A missing display_groups leaves an empty, non-null list.
            JsonData display_groups = JsonUtil.GetJsonData(jsonData, "display_groups");
            if(display_groups != null)
            {
                for (int i = 0; i < display_groups.Count; i++)
                {
                    if(JsonUtil.GetString(display_groups[i],"group_type") == "facebook")
                    {
                        // UserData.faceBook must be set before construction whenever a facebook
                        // group is present.
                        bool isBind = UserData.faceBook.IsBinded();
                        if (isBind)
                        {
                            continue;
						}
					}
                    PromotionGroup group = new PromotionGroup(display_groups[i], promotionList);
                    // An unbound facebook group always holds the single item "facebook", so it is
                    // kept.
                    if (group.group_items.Count > 0)
                    {
                        promotionGroups.Add(group);
                    }
                }
            }
        }

        public List<PromotionGroup> promotionGroups { get;private set; }

        /// <summary>
        /// 如果被组中没有被拆分的大礼包，又显示unitylower促销，显示为themesale小礼包，需要新增一个促销组
        /// </summary>
        /// <returns></returns>
        public bool IsOnlyThemeSale()
        {
            foreach(PromotionGroup group in promotionGroups)
            {
                foreach (string name in group.group_items)
                {
                    // Any item other than themesale, in any letter case, makes the answer false;
                    // with no groups at all this loop passes.
                    if(name.ToLower() != "themesale")
                    {
                        return false;
					}
                }
            }
            // Reads the singleton's list rather than the list given to the constructor, so it
            // reflects the latest UpdatePromotionData.
            foreach (Promotion promotion in PromotionData.GetInstance().promotion_List)
            {
                if (promotion.name.ToLower() == "unitylower")
                {
					return false;
				}
            }
            return true;
        }

        public void Clear()
        {
            promotionGroups.Clear();
        }
	}
}
