/*
 * Answers the shared platform calls when the app runs on neither Android nor iOS. Most methods
 * only log their own name, and those with results return fixed values.
 */
using UnityEngine;

public class EditorHelper : PlatformHelper
{
    public EditorHelper() { }

    public override bool Platform()
    {
        // The only helper whose Platform() returns true.
        return true;
    }

    public override void Toast(string title)
    {
        Debug.Log(title);
    }

    public override string GetCountryName()
    {
        // Returns null, where the Android helper returns an empty string on failure, so callers
        // can receive either.
        return null;
    }

    public override void CommentApp()
    {
        Debug.Log("CommentApp");
    }

    public override void SendEmails(string bodyhead = null, string emailPath = null, string subjectName = null)
    {
        Debug.Log("SendEmails");
    }

    public override void ToTerms0fService()
    {
        Debug.Log("ToTerms0fService");
    }

    /// <summary>
    /// Does nothing and logs nothing.
    /// </summary>
    public override void RestartApp()
    {
    }

    public override void InstallApk(string path)
    {
        Debug.Log("InstallApk");
    }

    public override string GetDeviceID()
    {
        Debug.Log("GetDeviceID");
        // Returns the same Unity device identifier the Android helper falls back to, without the
        // udid_ prefix.
        return SystemInfo.deviceUniqueIdentifier;
    }

    public override string GetFCMToken()
    {
        Debug.Log("GetFCMToken");
        // Returns an empty string here, but null in the iOS helper.
        return string.Empty;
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
        // Always false, so a readiness check before PlayAd never passes here.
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
