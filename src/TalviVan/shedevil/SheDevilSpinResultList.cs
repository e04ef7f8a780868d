/*
 * Rebuilds the base list from "spin_list", turning every entry into a SheDevilSpinResult. Level
 * and coin data from "exp_info" is applied to the first result only.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan.shedevil
{
    public class SheDevilSpinResultList : SpinResultList
    {
        public SheDevilSpinResultList(JsonData data) : base(data)
        {
            this.resultList = new List<SpinResult>();
            JsonData jsonData = data["spin_list"];
            for (int i = 0; i < jsonData.Count; i++)
            {
                this.resultList.Add(new SheDevilSpinResult(jsonData[i]));
                if (i == 0)
                {
                    resultList[i].UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
            }
        }
    }
}
