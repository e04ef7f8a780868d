/*
 * Keeps the raw server JSON passed to the JsonData constructor and returns that whole object as
 * the extra data; the other two constructors leave json unset.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
namespace TalviVan.butterflykiss{
/// <summary>
/// 接受服务端返回来的信息然后返回给别人信息
/// </summary>
public class ButterflyKissSpinResult : SpinResult
{

    JsonData json;
    public ButterflyKissSpinResult(JsonData data) : base(data)
    {
        json = data;
    }

    public ButterflyKissSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
    {
    }

    public ButterflyKissSpinResult(List<List<Item>> itemList) : base(itemList)
    {
    }

    public override JsonData GetExtraData()
    {
        Debug.Log("获取特殊字段："+json.ToString());
        return json;
    }
}
}
