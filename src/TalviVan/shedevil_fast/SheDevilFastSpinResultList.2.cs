/*
 * Builds the spin result list from the server payload, making one SheDevilFastSpinResult per
 * "spin_list" entry. The first result gets the "exp_info" level update. The last result gets the
 * "fast_cash_info" object, which the jackpot controller reads after a spin.
 */
using System.Collections.Generic;

namespace TalviVan.shedevil_fast
{
    public class SheDevilFastSpinResultList : SpinResultList
    {
        public SheDevilFastSpinResultList(LitJson.JsonData data)
            : base(data)
        {
            // Replaces whatever list the base constructor built. With a single spin, that one
            // result receives both the level update and the Fast Cash info.
            resultList = new List<SpinResult>();
            LitJson.JsonData spinList = data["spin_list"];
            LitJson.JsonData fastCashJson = JsonUtil.GetJsonData(data, "fast_cash_info");
            for (int i = 0; i < spinList.Count; i++)
            {
                SheDevilFastSpinResult result = new SheDevilFastSpinResult(spinList[i]);
                resultList.Add(result);
                if(i == 0)
                    resultList[i].UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                if (i == spinList.Count - 1)
                {
                    result.SetFastCashInfo(fastCashJson);
                }
            }

        }
    }
}
