/*
 * Describes one item for sale in a promotion, read from JSON. It has two derived values: a 30-day
 * coin total and a discount percentage.
 */
using LitJson;
using UnityEngine;
namespace EvleRio
{
	public class SaleItem
	{
		public SaleItem(JsonData data)
        {
            this.sku_id = JsonUtil.GetString(data,"sku_id");
            this.item_id = JsonUtil.GetInt(data,"item_id");
            this.origin_price = JsonUtil.GetFloat(data,"origin_price");
            this.sale_price = JsonUtil.GetFloat(data,"sale_price");
            // The JSON value is a fraction stored as a percentage; for example, 0.25 becomes 25.
            this.extra_discount = JsonUtil.GetFloat(data,"extra_discount") * 100f;
            this.sale_coins = JsonUtil.GetLong(data,"sale_coins");
            this.origin_coins = JsonUtil.GetLong(data,"origin_coins");
            this.daily_coins = JsonUtil.GetLong(data,"daily_coins");
            // Total over 30 days; 1000 daily coins give 30000.
            this.total_coins = this.daily_coins * 30;
            this.vip_points = JsonUtil.GetInt(data,"vip_points");
            // When no discount is supplied it is derived from the coin amounts; an origin_coins of
            // 0 skips this, so there is no division by zero.
            if (this.extra_discount == 0 && this.origin_coins != 0)
            {
                
                // Example: sale_coins 1300 and origin_coins 1000 give (300 × 100) / 1000 = 30.
                // Fewer sale coins than origin coins give a negative value.
                this.extra_discount = Mathf.Round((float)(this.sale_coins - this.origin_coins) * 100f / this.origin_coins);
            }
        }

        // 产品id
        public string sku_id { get; private set; }
        //售卖 id
        public int item_id { get; private set; }
        // 售卖原价
        public float origin_price { get; private set; }
        // 售卖价格
        public float sale_price { get; private set; }
        // 额外折扣
        public float extra_discount { get; private set; }
        // 售卖副本数量
        public long sale_coins { get; private set; }
        // 售卖原始数量
        public long origin_coins { get; private set; }
        // 每日副本数量
        public long daily_coins { get; private set; }
        // 总计副本数量
        public long total_coins { get; private set; }
        // 获取Vip积分
        public int vip_points { get; private set; }
    }
}
