/*
 * Parses a jackpot base and growth step for four tiers, mini, minor, major and grand, from a JSON
 * object. Each tier is a nested object that reuses the key names jackpot_base and jackpot_step.
 * Everything is read once in the constructor and exposed read-only, and GetJackpotBase and
 * GetJackpotIncreased then select one tier's pair by name.
 */
using LitJson;
using UnityEngine;
using System;

public class LobbyJackpotInfo
{
    public LobbyJackpotInfo(JsonData Info)
    {
        jackpot_base = JsonUtil.GetLong(Info, "jackpot_base", 0);
        jackpot_step = JsonUtil.GetFloat(Info, "jackpot_step", 0);

        // A tier missing from the JSON leaves both of its values at the default 0; the same
        // jsonData variable is reused for each tier.
        JsonData jsonData = JsonUtil.GetJsonData(Info, "mini");

        if (jsonData != null)
        {
            mini = JsonUtil.GetLong(jsonData, "jackpot_base", 0);
            // Inside a tier the step is read as a whole number, unlike the top-level jackpot_step,
            // which is a float.
            mini_increased = JsonUtil.GetLong(jsonData, "jackpot_step", 0);
        }

        jsonData = JsonUtil.GetJsonData(Info, "minor");
        if (jsonData != null)
        {
            minor = JsonUtil.GetLong(jsonData, "jackpot_base", 0);
            minor_increased = JsonUtil.GetLong(jsonData, "jackpot_step", 0);
        }

        jsonData = JsonUtil.GetJsonData(Info, "major");
        if (jsonData != null)
        {
            major = JsonUtil.GetLong(jsonData, "jackpot_base", 0);
            major_increased = JsonUtil.GetLong(jsonData, "jackpot_step", 0);
        }

        jsonData = JsonUtil.GetJsonData(Info, "grand");
        if (jsonData != null)
        {
            grand = JsonUtil.GetLong(jsonData, "jackpot_base", 0);
            grand_increased = JsonUtil.GetLong(jsonData, "jackpot_step", 0);
        }
    }

    public long jackpot_base { get; private set; }
    public float jackpot_step { get; private set; }

    public long mini { get; private set; }
    public long minor { get; private set; }
    public long major { get; private set; }
    public long grand { get; private set; }

    public long mini_increased { get; private set; }
    public long minor_increased { get; private set; }
    public long major_increased { get; private set; }
    public long grand_increased { get; private set; }

    public long GetJackpotBase(string str)
    {
        if (str == null)
        {
            return 0;
        }

        // Matching is exact and case-sensitive, and every other string, including "mini", falls
        // through to mini: GetJackpotBase("Grand") returns mini, not grand.
        if (str.Equals("grand"))
        {
            return grand;
        }
        else if (str.Equals("major"))
        {
            return major;
        }
        else if (str.Equals("minor"))
        {
            return minor;
        }
        else
        {
            return mini;
        }
    }

    public long GetJackpotIncreased(string str)
    {
        // Uses the same name mapping as GetJackpotBase: null gives 0 and any unmatched name gives
        // the mini step.
        if (str == null)
        {
            return 0;
        }

        if (str.Equals("grand"))
        {
            return grand_increased;
        }
        else if (str.Equals("major"))
        {
            return major_increased;
        }
        else if (str.Equals("minor"))
        {
            return minor_increased;
        }
        else
        {
            return mini_increased;
        }
    }
}
