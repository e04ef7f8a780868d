using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's side of the Facebook SDK: start-up, login, the user's id and name, and app events.
/// </summary>
public static class FaceBook
{
    public static void Init()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(FB.ActivateApp);
        }
    }

    /// <summary>
    /// onSucceed gets the Facebook user id; onFailed whether the user cancelled, and the error.
    /// </summary>
    public static void FBLogin(Action<string> onSucceed, Action<bool, string> onFailed)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, (ILoginResult result) =>
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                onFailed(result.Cancelled, result.Error);
                return;
            }
            onSucceed(AccessToken.CurrentAccessToken.UserId);
        });
    }

    /// <summary>
    /// onInfo gets the logged-in user as JSON {"id", "name"}.
    /// </summary>
    public static void GetUserInfo(Action<string> onInfo)
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, (IGraphResult result) =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("FaceBook user info failed: " + result.Error);
                return;
            }
            onInfo(result.RawResult);
        });
    }

    public static void LogSpinEvent(int spinTimes)
    {
        FB.LogAppEvent("spin_" + spinTimes);
    }

    public static void LogCompletedRegistrationEvent(string registrationMethod)
    {
        FB.LogAppEvent(AppEventName.CompletedRegistration, null,
            new Dictionary<string, object> { { AppEventParameterName.RegistrationMethod, registrationMethod } });
    }

    public static void LogAchievedLevelEvent(string level)
    {
        FB.LogAppEvent(AppEventName.AchievedLevel, null,
            new Dictionary<string, object> { { AppEventParameterName.Level, level } });
    }
}
