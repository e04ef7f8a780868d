using UnityEngine;

/// <summary>
/// Which section of Resources/game.json the game talks to: "production" unless the test backdoor
/// chose another, which is kept in PlayerPrefs.
/// </summary>
public static class ServerHelper
{
    private const string SERVER_KEY = "server_name";
    private const string PRODUCTION = "production";

    public static string GetServerName()
    {
        return PlayerPrefs.GetString(SERVER_KEY, PRODUCTION);
    }

    public static bool IsProduction()
    {
        return GetServerName() == PRODUCTION;
    }

    public static void SetServer(string serverName)
    {
        PlayerPrefs.SetString(SERVER_KEY, serverName);
    }
}
