// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the Java side that the
// game's AndroidHelper reaches through it on a device: Unity's activity, Android's Toast, and the app's
// own classes <Application.identifier>.AdvertisePlayer (over the rewarded-ad SDK) and .UnityAndroidTools
// (country, Firebase token, analytics events). No Java VM: each is a plain C# answer here; a toast's
// text and the calls go to the log. Any other class (OpenUDID_manager, the APK installer, Restart: no path
// of the game calls them) does nothing and answers defaults.
using System;
using System.Globalization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>An ad is loaded: RequestLoadAd loads one, a play uses it up.</summary>
        static bool adLoaded;

        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, args)); }
        public T GetStatic<T>(string fieldName) { return As<T>(Invoke(fieldName, null)); }
        public void Dispose() { }

        static T As<T>(object value) { return value == null ? default(T) : (T)value; }

        internal static void Reset() { adLoaded = false; }

        /// <summary>The Java method or field of this class, answered as the device would.</summary>
        object Invoke(string member, object[] a)
        {
            string app = Application.identifier + ".";
            string name = (className.StartsWith(app) ? className.Substring(app.Length) : className) + "." + member;
            if (className.StartsWith(app)) Debug.Log("Java " + name + "(" + string.Join(", ", a ?? new object[0]) + ")");
            switch (name)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getApplicationContext": return new AndroidJavaObject("android.content.Context");
                case "android.app.Activity.runOnUiThread": ((AndroidJavaRunnable)a[0])(); return null;
                case "android.widget.Toast.LENGTH_LONG": return 1;
                case "android.widget.Toast.makeText": return new AndroidJavaObject(className, a);
                case "android.widget.Toast.show": Debug.Log(args[1]); return null;
                case "AdvertisePlayer.RequestLoadAd": adLoaded = true; return null;
                case "AdvertisePlayer.IsReady": return adLoaded;
                case "AdvertisePlayer.Play":
                    // The ad is watched; the SDK reports to the object's method by name on a later frame.
                    adLoaded = false;
                    Host.NextFrame(() =>
                    {
                        var target = GameObject.Find((string)a[0]);
                        if (target == null) Debug.LogError("SendMessage: object " + a[0] + " not found!");
                        else target.SendMessage((string)a[1], "true");
                    });
                    return null;
                case "UnityAndroidTools.GetCountry":
                    // As Java's Locale.getDefault().getCountry(): empty when the locale names no country.
                    string culture = CultureInfo.CurrentCulture.Name;
                    return culture.Contains('-') ? new RegionInfo(culture).TwoLetterISORegionName : string.Empty;
                case "UnityAndroidTools.GetToken": return "fcm-" + SystemInfo.deviceUniqueIdentifier;
                default: return null;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public delegate void AndroidJavaRunnable();
}
