/*
 * Bridges the shared platform calls to Android through Unity's Java interop. Each method builds a
 * fresh AndroidJavaClass or AndroidJavaObject and calls one Java method on it, either on an
 * Android framework class or on a helper class whose name is the app's package identifier plus a
 * fixed suffix. No state is kept between calls, so the calls need no particular order. Every Java
 * call sits in a try block whose catch logs the exception, so a missing class or method shows up
 * as a log entry, and methods with a result return an empty, null or false value instead of
 * throwing.
 */
using LitJson;
using PritaTra;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidHelper : PlatformHelper
{
    public AndroidHelper() { }

    /// <summary>
    /// Returns false, as the iOS helper does; only the editor helper returns true.
    /// </summary>
    public override bool Platform()
    {
        return false;
    }

    public override void Toast(string title)
    {
        try
        {
            // Takes the running activity from UnityPlayer's static currentActivity field and the
            // application context from that activity. The toast is then posted through
            // runOnUiThread, because Android widgets must be created and shown on the UI thread,
            // and it stays up for LENGTH_LONG.
            var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var CurrentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            var toast = new AndroidJavaClass("android.widget.Toast");

            var context = CurrentActivity.Call<AndroidJavaObject>("getApplicationContext");
            CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                toast.CallStatic<AndroidJavaObject>("makeText", context, title, toast.GetStatic<int>("LENGTH_LONG")).Call("show");
            }));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public override string GetCountryName()
    {
        try
        {
            // Returns whatever the app's UnityAndroidTools helper reports from GetCountry, or an
            // empty string when the Java call throws.
            var tool = new AndroidJavaObject(Application.identifier + ".UnityAndroidTools");
            return tool.Call<string>("GetCountry");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return string.Empty;
        }
    }

    public override string GetDeviceID()
    {
        try
        {
            var openUdId_manager = new AndroidJavaClass(Application.identifier + ".OpenUDID_manager");
            // Once isInitialized reports true, the OpenUDID helper's id is returned with a udid_
            // prefix, so an id abc gives udid_abc. Before that it falls back to Unity's
            // SystemInfo.deviceUniqueIdentifier, and a Java failure yields an empty string.
            bool isInitialized = openUdId_manager.CallStatic<bool>("isInitialized");

            if (isInitialized)
            {
                var openUDIDId = openUdId_manager.CallStatic<string>("getOpenUDID");
                Debug.Log("------udid" + openUDIDId);
                return "udid_" + openUDIDId ?? string.Empty;
            }
            return SystemInfo.deviceUniqueIdentifier;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return string.Empty;
        }
    }

    public override void CommentApp()
    {
        // Builds the store details URL from the application identifier, so the page follows
        // whatever package id the build uses.
        string appstoreLink = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        try
        {
            Application.OpenURL(appstoreLink);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public override void SendEmails(string bodyhead = null, string emailPath = null, string subjectName = null)
    {
        try
        {
            // The address and subject are fixed here; emailPath and subjectName are not read,
            // unlike in the iOS helper.
            var email = "support@mail.example";
            var subject = "[Daily Big Win]";

            // The body starts with the caller's text (empty when bodyhead is null), then a dashed
            // separator, the user id, the active scene name and the app version. Subject and body
            // are appended to the mailto string as they are.
            var body = string.Format("{0}\n\n\n\n-----------------\r\nuser_id={1}\nCurrent Scene Is {2}\nApp Version = {3}",
                bodyhead ?? string.Empty, EvleRio.UserData.user.GetUserID().ToString(), SceneManager.GetActiveScene().name, Application.version);
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public override void InstallApk(string path)
    {
        try
        {
            // Creates the app's tools.UnityInstallApk helper and calls its static InstallApk with
            // the given file path; on failure only the exception message is logged.
            var androidTool = new AndroidJavaObject(Application.identifier + ".tools.UnityInstallApk");
            Debug.Log("安装APK：" + androidTool);
            if (androidTool == null)
            {
                Debug.Log("安装APK包括空");
            }
            Debug.Log("安装路径：" + path);
            androidTool.CallStatic("InstallApk", path);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error Install APK :" + e.Message);
        }
    }

    public override void ToTerms0fService()
    {
        try
        {
            string url = "https://policy.example/dailybigwin/policy.html";
            Application.OpenURL(url);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public override void RestartApp()
    {
        try
        {
            // Uses the library.UnityAndroidTools class path, not the one the other calls use, and
            // runs Restart with the argument 200.
            var androidTool = new AndroidJavaObject(Application.identifier + ".library.UnityAndroidTools");
            androidTool.Call("Restart", 200);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    public override string GetFCMToken()
    {
        // Starts as null, so a failed Java call returns null rather than an empty string.
        string token = null;
        try
        {
            var androidTool = new AndroidJavaClass(Application.identifier + ".UnityAndroidTools");

            if (androidTool == null)
            {
                Debug.Log("firebase Is Null");
            }
            else
            {
                Debug.Log("firebase Is Null");
                // Reads the token from the helper's static GetToken.
                token = androidTool.CallStatic<string>("GetToken");
                Debug.Log("Firebase————" + token + androidTool);
            }

        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        return token;
    }
    public override void SetSpinEvent(string id, string name)
    {
        // Spin, level-up and purchase events are forwarded only when the application identifier
        // equals this one package id; any other build skips the Java call. SetUserEvent below is
        // forwarded for every build.
        if (Application.identifier == "com.goldenclover.casino")
        {
            try
            {
                var androidTool = new AndroidJavaClass(Application.identifier + ".UnityAndroidTools");
                if (null != androidTool)
                {
                    androidTool.CallStatic("SetSpinEvent", id, name);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public override void SetLevelupEvent(string id)
    {
        if (Application.identifier == "com.goldenclover.casino")
        {
            try
            {
                var androidTool = new AndroidJavaClass(Application.identifier + ".UnityAndroidTools");
                if (null != androidTool)
                {
                    // The Java method is named SetLevelUpEvent, with a capital U, unlike this C#
                    // method.
                    androidTool.CallStatic("SetLevelUpEvent", id);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public override void SetPurchaseEvent(string id, string price)
    {
        if (Application.identifier == "com.goldenclover.casino")
        {
            try
            {
                var androidTool = new AndroidJavaClass(Application.identifier + ".UnityAndroidTools");
                if (null != androidTool)
                {
                    androidTool.CallStatic("SetPurchaseEvent", id, price);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public override void SetUserEvent(string id, string type, string place = null)
    {
        try
        {
            var androidTool = new AndroidJavaClass(Application.identifier + ".UnityAndroidTools");
            if (null != androidTool)
            {
                // place is forwarded as given, including null when the caller omits it.
                androidTool.CallStatic("SetUserEvent", id, type, place);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public override bool IsAdReady()
    {
        try
        {
            var adPlayerTool = new AndroidJavaClass(Application.identifier + ".AdvertisePlayer");
            if (adPlayerTool == null)
            {
                Debug.LogError("AdvertisePlayer.IsAdReady Error");
                return false;
            }
            // Any exception on the way here counts as not ready.
            return adPlayerTool.CallStatic<bool>("IsReady");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    public override void PlayAd(string objName, string methodName)
    {
        try
        {
            var adPlayerTool = new AndroidJavaClass(Application.identifier + ".AdvertisePlayer");
            if (adPlayerTool == null)
            {
                Debug.LogError("AdvertisePlayer.PlayAd Error");
                return;
            }
            // Passes the object and method names unchanged to the Java Play method.
            adPlayerTool.CallStatic("Play", objName, methodName);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public override void InitAdPlayer()
    {
        try
        {
            var adPlayerTool = new AndroidJavaClass(Application.identifier + ".AdvertisePlayer");
            if (adPlayerTool == null)
            {
                Debug.LogError("AdvertisePlayer.InitAdPlayer Error");
                return;
            }
            // Each ad call builds its own class handle, so no C# state records whether
            // initialization ran.
            adPlayerTool.CallStatic("Initialize");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public override void RequestAd()
    {
        try
        {
            var adPlayerTool = new AndroidJavaClass(Application.identifier + ".AdvertisePlayer");
            if (adPlayerTool == null)
            {
                Debug.LogError("AdvertisePlayer.RequestAd Error");
                return;
            }
            // Triggers RequestLoadAd and returns without waiting for or reporting a result.
            adPlayerTool.CallStatic("RequestLoadAd");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
}
