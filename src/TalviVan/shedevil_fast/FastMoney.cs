/*
 * Holds one Fast Cash win as a type string and a coin amount. It is built either from a server
 * JSON object, reading the keys "jackpot_type" and "jackpot_coins", or directly from the two
 * values.
 */
namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// Fast Cash 中奖信息
    /// </summary>
    public class FastMoney
    {
        public FastMoney(LitJson.JsonData data)
        {
            FastMoney_type = JsonUtil.GetString(data, "jackpot_type");
            FastMoney_Coin = JsonUtil.GetLong(data, "jackpot_coins");
        }

        public FastMoney(string type, long coin)
        {
            FastMoney_type = type;
            FastMoney_Coin = coin;
        }

        /// <summary>
        /// The setters are protected, so only this class or a subclass can change the values after
        /// construction.
        /// </summary>
        public string FastMoney_type { get; protected set; }

        public long FastMoney_Coin { get; protected set; }
    }
}
