/*
 * Singleton holding the current promotion list and its display grouping. UpdatePromotionData
 * rebuilds both from a server payload. Each entry under promotions is kept only if every key in
 * its show_rules is recognised, and the display groups are then built from the kept promotions.
 * Name lookups compare without regard to letter case and must come after the first update.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Reflection;
namespace EvleRio
{
	public class PromotionData
	{
		
        public static PromotionData GetInstance() { return _instance; }

        public List<Promotion> promotion_List { get; private set; }

        public PromotionDisplayGroup promotionDisplayGroup{get;private set;}

        public void UpdatePromotionData(JsonData data)
        {
            // promotions is read by direct indexing, and the previous list is replaced rather than
            // merged.
            JsonData sales = data["promotions"];
            promotion_List = new List<Promotion>();
            for (int i = 0; i < sales.Count; i++)
            {
                JsonData obj = sales[i];
                if(IsPromotionEffective(obj))
                {
                    Promotion promotion = new Promotion();
                    promotion.InitProtion(obj);
                    promotion_List.Add(promotion);
                }
                else
                {
                    Debug.Log("当前促销代码版本落后:"+JsonUtil.GetString(obj,"name"));
                }
            }
            // Groups are built after filtering, so a group cannot reference a promotion dropped
            // here.
            promotionDisplayGroup = new PromotionDisplayGroup(data,promotion_List);
        }
        /// <summary>
        /// 服务端下发的数据，如果促销描述文件中发送了新字段，代码端无法解析，不显示该促销
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool IsPromotionEffective(JsonData data)
        {
            JsonData show_rules = JsonUtil.GetJsonData(data,"show_rules");
            if (show_rules == null)
            {
				// A promotion without show_rules is never shown.
				return false;       
			}
            // Every public property of PromotionShowRules, including open_scenes, counts as a
            // recognised key.
            PropertyInfo[] properties = typeof(PromotionShowRules).GetProperties();
			int showRule_count = properties.Length;
            // More keys than known properties means at least one key is unknown, so the promotion
            // is rejected early.
            if(show_rules.Count > showRule_count)
            {
                return false;
            }
            // Each recognised key found lowers the count, so anything left over is an unknown key.
            // Example: rules with spin_count, open_scenes and one new key start at 3 and end at 1,
            // so the promotion is rejected.
            showRule_count = show_rules.Count;
            for(int i = 0; i < properties.Length; i++)
            {
                if(JsonUtil.GetJsonData(show_rules, properties[i].Name) != null)
                {
                   showRule_count--;
                }
            }
            if(showRule_count > 0)
            {
                return false;
            }
            return true;
        }

        public Promotion FindPromotionWithName(string name)
        {
            // Returns the first name that matches regardless of letter case, or null;
            // promotion_List stays unset until UpdatePromotionData has run.
            foreach (Promotion promotion in promotion_List)
            {
                if (promotion.name.ToLower() == name.ToLower())
                {
                    return promotion;
                }
            }
            return null;
        }

        private static PromotionData _instance = new PromotionData();
	}
}
