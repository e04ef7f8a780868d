// Stands in for the Bugly crash-reporting SDK: there is no crash service here, so the data the
// game attaches to its reports is only logged.
using UnityEngine;

public static class BuglyAgent
{
    public static void SetUserId(string userId)
    {
        Debug.Log("Bugly user id: " + userId);
    }

    public static void AddSceneData(string key, string value)
    {
        Debug.Log("Bugly scene data " + key + " = " + value);
    }
}
