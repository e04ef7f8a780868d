/*
 * Keeps one shared piggy-bank state, reached through GetInstance. UpdatePigBank overwrites every
 * field from a server message, AddCoins grows the stored coin total locally in between, and
 * GetMorePercentage turns that total into a whole percentage of a fixed starting amount.
 */
using UnityEngine;
namespace EvleRio
{
    public class PigBank
    {
        const long INIT_COINS = 3000000;
        public float value { get; private set; }
        public string sku_id { get; private set; }
        public long coins { get; private set; }//未转账的金额
        public int reset_time { get; private set; }
        public int itemId { get; private set; }

        private static PigBank _instance = new PigBank();
        public PigBank()
        {

        }
        public static PigBank GetInstance()
        {
            return _instance;
        }

        public void UpdatePigBank(EvviRex.ReceiveMessage message)
        {
            LitJson.JsonData Data = message.Data;
            this.sku_id = JsonUtil.GetString(Data, "sku_id");
            this.value = JsonUtil.GetFloat(Data, "value");
            this.reset_time = JsonUtil.GetInt(Data, "reset_time");
            this.coins = JsonUtil.GetLong(Data, "coins");
            this.itemId = JsonUtil.GetInt(Data,"item_id");

        }

        public void AddCoins(long total_coins)
        {
            // Changes only the local total; the next UpdatePigBank replaces it with the server
            // value.
            coins += total_coins;
        }

        public float GetValue()
        {
            return value;
        }

        public int GetMorePercentage()
        {
            // Long integer division truncates: coins 4,500,000 give 450,000,000 / 3,000,000 = 150,
            // and coins 29,999 give 0.
            return (int)(100 * coins / INIT_COINS);
        }
    }
}
