/*
 * Read-only record built from one JSON object: the constructor copies each value into a property
 * with a private setter, so nothing changes after construction. Several JSON keys differ from the
 * property names, so renaming either side must keep the mapping in the constructor.
 */
using UnityEngine;
using LitJson;

public class LobbyJackpotData
{
    public LobbyJackpotData(JsonData data)
    {
        themeName = JsonUtil.GetString(data, "themeName");
        prefabType = JsonUtil.GetString(data, "jackpot_prefab_type");
        jackpotColor = JsonUtil.GetString(data, "jackpot_color");
        // jackpot_group is the only value read as an integer; the others stay strings.
        jackpotGroup = JsonUtil.GetInt(data, "jackpot_group");
        jackpot_1 = JsonUtil.GetString(data, "jackpot_1");
        jackpot_2 = JsonUtil.GetString(data, "jackpot_2");
        jackpot_3 = JsonUtil.GetString(data, "jackpot_3");
        jackpot_4 = JsonUtil.GetString(data, "jackpot_4");
    }

    public string themeName { get; private set; }
    public string prefabType { get; private set; }
    public string jackpotColor { get; private set; }
    public int jackpotGroup { get; private set; }
    public string jackpot_1 { get; private set; }
    public string jackpot_2 { get; private set; }
    public string jackpot_3 { get; private set; }
    public string jackpot_4 { get; private set; }
}
