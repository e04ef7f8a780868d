/*
 * Holds one free-spin round: its ID, total count, spins left, pending choice count, total bet and
 * extra JSON. BuildFreeSpin reads these from a JSON object. The counts are public fields so
 * FreeSpinInfo can decrement and reset them in place, while Id and totalBet stay fixed after
 * construction.
 */
using UnityEngine;
using LitJson;

namespace TalviVan
{
    public class FreeSpin
    {
        public int Id { get; private set; }
        public int FreeSpinCount;
        public int FreeSpinLeft;
        public int ChooseFreeSpin;
        public long totalBet { get; private set; }
        public JsonData FreeSpinExtraData { get; set; }
        public FreeSpin(int _Id, int _FreeSpinCount, int _FreeSpinLeft, int _ChooseFreeSpin, long _totalBet, JsonData _FreeSpinExtraData)
        {
            Id = _Id;
            FreeSpinCount = _FreeSpinCount;
            FreeSpinLeft = _FreeSpinLeft;
            ChooseFreeSpin = _ChooseFreeSpin;
            totalBet = _totalBet;

            FreeSpinExtraData = _FreeSpinExtraData;
        }


        public override string ToString()
        {
            // Omits totalBet and the extra data.
            return string.Format("Id:{0} FreeSpinCount:{1} FreeSpinLeft:{2} ChooseFreeSpin:{3}", Id, FreeSpinCount, FreeSpinLeft, ChooseFreeSpin);
        }

        // JsonData to FreeSpin
        public static FreeSpin BuildFreeSpin(JsonData data)
        {
            int _id = JsonUtil.GetInt(data, "id");
            int _FreeSpinCount = JsonUtil.GetInt(data, "free_spin_count");
            int _FreeSpinLeft = JsonUtil.GetInt(data, "free_spin_left");
            int _ChooseFreeSpin = JsonUtil.GetInt(data, "choose_free_spin");

            // The total_bets key feeds totalBet, and extra_data is kept as raw JsonData without
            // further parsing.
            long _totalBet = JsonUtil.GetLong(data, "total_bets");

            JsonData _freeSpinExtraData = JsonUtil.GetJsonData(data, "extra_data");

            FreeSpin freeSpin = new FreeSpin(_id, _FreeSpinCount, _FreeSpinLeft, _ChooseFreeSpin, _totalBet, _freeSpinExtraData);
            return freeSpin;
        }
    }
}
