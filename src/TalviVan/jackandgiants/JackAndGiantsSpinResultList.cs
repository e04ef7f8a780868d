/*
 * Builds this theme's spin list from spin_list, creating a JackAndGiantsSpinResult for each entry
 * and giving the first entry the level and coin data from exp_info.
 */
using LitJson;
using System.Collections.Generic;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsSpinResultList : SpinResultList
    {
        public JackAndGiantsSpinResultList(JsonData data)
            : base(data)
        {
            // With null data, whatever the base constructor set is left as is.
            if (data == null)
            {
                return;
            }
            // Replaces any list the base constructor built.
            resultList = new List<SpinResult>();
            var spinListJson = data["spin_list"];
            for (int i = 0; i < spinListJson.Count; i++)
            {
                if (ThemeSession.Instance.IsFreeSpin())
                {
                    resultList.Add(new JackAndGiantsSpinResult(spinListJson[i]));
                }
                else
                {
                    resultList.Add(new JackAndGiantsSpinResult(spinListJson[i]));
                }
                if (i == 0)
                {
                    SpinResult item = resultList[i];
                    item.UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
            }
        }
    }
}
