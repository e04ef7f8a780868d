/*
 * Implements the shared platform calls for iOS. The review link, the policy page and support mail
 * open through Application.OpenURL, and the device id comes from Unity. Toast, restart, country,
 * push-token, analytics and ad calls are no-ops, log lines or fixed values. Nothing is stored
 * between calls.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IOSHelper : PlatformHelper
{
    public IOSHelper() { }

    public override bool Platform()
    {
        return false;
    }

    public override void Toast(string title)
    {
    }

    public override string GetCountryName()
    {
        return null;
    }

    public override void CommentApp()
    {
        // Formats the id text into an itms-apps write-review URL, which the device opens in the
        // App Store app.
        UnityEngine.Application.OpenURL(string.Format("itms-apps://itunes.apple.com/cn/app/id{0}?mt=8&action=write-review", "APP_STORE_APP_ID"));
    }

    public override void SendEmails(string bodyhead = null, string emailPath = null, string subjectName = null)
    {
        // Unlike the Android helper, a non-null emailPath or subjectName replaces the default
        // address or subject.
        string email = emailPath ?? "help@casino.example";
        string subject = subjectName ?? "[Golden Clover Casino: Vegas Slots]";

        string body = String.Format("{0}\n\n\n\n-----------------\r\nuser_id={1}\nCurrent Scene Is {2}\nApp Version = {3}",
                                bodyhead ?? string.Empty, EvleRio.UserData.user.GetUserID().ToString(), SceneManager.GetActiveScene().name, Application.version);

        // The mailto string is parsed as a System.Uri and opened in its AbsoluteUri form, the
        // escaped text Uri produces. There is no try/catch, so an exception from building the body
        // or parsing the Uri reaches the caller.
        Uri uri = new Uri(String.Format("mailto:{0}?subject={1}&body={2}", email, subject, body));
        Application.OpenURL(uri.AbsoluteUri);
    }

    public override void ToTerms0fService()
    {
        string url = "https://policy.example/resources/html/policy.html";
        UnityEngine.Application.OpenURL(url);
    }

    public override void RestartApp()
    {
    }

    public override void InstallApk(string path)
    {
        Debug.Log("InstallApk");
    }

    public override string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public override string GetFCMToken()
    {
        Debug.Log("GetFCMToken");
        // Returns null, while the editor helper returns an empty string.
        return null;
    }

    public override void SetSpinEvent(string id, string name)
    {
        Debug.Log("SetSpinEvent");
    }

    public override void SetLevelupEvent(string id)
    {
        Debug.Log("SetLevelupEvent");
    }

    public override void SetPurchaseEvent(string id, string price)
    {
        Debug.Log("SetPurchaseEvent");
    }

    public override void SetUserEvent(string id, string type, string place = null)
    {
        Debug.Log("SetUserEvent");
    }

    public override void InitAdPlayer()
    {
        Debug.Log("InitAdPlayer");
    }

    public override bool IsAdReady()
    {
        return false;
    }

    public override void PlayAd(string objName, string methodName)
    {
        Debug.Log("PlayAd");
    }

    public override void RequestAd()
    {
        Debug.Log("RequestAd");
    }
}
