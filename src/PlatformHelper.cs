/*
 * Declares the platform services the game calls, such as messages, links, mail, device ids,
 * analytics events and ads. A static factory picks an implementation at runtime from
 * Application.platform.
 */
using UnityEngine;

public abstract class PlatformHelper
{

    public abstract bool Platform();
    public abstract void Toast(string title);
    public abstract string GetCountryName();
    public abstract void CommentApp();

    public abstract void SendEmails(string bodyhead = null, string emailPath = null, string subject = null);
    public abstract void ToTerms0fService();
    public abstract void RestartApp();

    public abstract string GetDeviceID();

    public abstract string GetFCMToken();

    public abstract void SetSpinEvent(string id, string name);

    public abstract void SetLevelupEvent(string id);

    public abstract void SetPurchaseEvent(string id, string price);

    public abstract void SetUserEvent(string id, string type, string place = null);

    public abstract void InstallApk(string path);

    public abstract void InitAdPlayer();

    public abstract void RequestAd();

    public abstract bool IsAdReady();

    public abstract void PlayAd(string objName, string methodName);

    /// <summary>
    /// Returns a new helper on every call. Android gets AndroidHelper and iPhone builds get
    /// IOSHelper. Every other runtime platform gets EditorHelper, including standalone players as
    /// well as the editor.
    /// </summary>
    public static PlatformHelper GetPlatformHelper()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidHelper();
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return new IOSHelper();
        }
        return new EditorHelper();
    }
}
