// Stands in for the Unity engine: Time, Debug, Application, PlayerPrefs, Screen, SystemInfo, Input,
// JsonUtility, the script attributes and enums, headless on Linux.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float unscaled, unscaledDelta, levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return unscaled; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// No smoothing: this is the last frame's deltaTime, where Unity averages it over frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        /// <summary>
        /// Unless Host.RealTime is set, this is the unscaled time summed by Advance rather than the
        /// wall clock that Unity reads.
        /// </summary>
        public static float realtimeSinceStartup { get { return Host.RealTime ? Host.RealSeconds : unscaled; } }

        internal static void Advance(float dt)
        {
            unscaledDelta = dt;
            unscaled += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void OnLevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            unscaled = unscaledDelta = levelLoadTime = 0f;
            time = deltaTime = fixedTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, object message, Object context = null)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text);
            Application.Raise(text, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage { English = 10, Unknown = 42 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void Raise(string text, LogType type)
        {
            // The stack trace is always empty and the context object is dropped, whereas Unity
            // passes a stack trace to these callbacks.
            if (Host.IsMainThread) logMessageReceived?.Invoke(text, string.Empty, type);
            logMessageReceivedThreaded?.Invoke(text, string.Empty, type);
        }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.standin.slots";
        public static string productName { get; set; } = "Slots";
        public static string companyName { get; set; } = "StandIn";
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; }
        }

        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string streamingAssetsPath { get { return Host.StreamingAssetsPath; } }
        public static string dataPath { get { return Path.GetDirectoryName(Host.StreamingAssetsPath); } }

        /// <summary>
        /// Only logs the URL, where Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            lock (FilePathLock)
            {
                Values[key] = JsonSerializer.SerializeToElement(value);
                // Every change rewrites the whole file at once, where Unity writes on Save or on
                // quit.
                Save();
            }
        }

        static readonly object FilePathLock = new object();

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            lock (FilePathLock) { Values.Remove(key); Save(); }
        }

        public static void DeleteAll()
        {
            lock (FilePathLock) { Values.Clear(); Save(); }
        }

        public static void Save()
        {
            lock (FilePathLock) File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// Fixed at 160, where Unity reports the display's real DPI.
        /// </summary>
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Comes from the UNITY_DEVICE_ID environment variable or the machine name, not from
            // the hardware identifier Unity uses, so it changes with the environment or host.
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? Environment.MachineName.ToLowerInvariant() + "-standin"; }
        }

        public static string deviceModel { get { return "Linux stand-in"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Fixed at 4096 MB, where Unity reports the machine's memory.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>No keyboard or touch screen here: the Player's commands act on buttons, and its key command presses a key.</summary>
    public static class Input
    {
        static KeyCode pressed, down;

        /// <summary>The key is down for the next frame only.</summary>
        internal static void Press(KeyCode key) { pressed = key; }
        internal static void NextFrame() { down = pressed; pressed = KeyCode.None; }

        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == down; }
        /// <summary>
        /// Always false, even on the frame GetKeyDown is true, whereas in Unity GetKey is true for
        /// as long as the key is held. The mouse is never pressed, and its position is always zero.
        /// </summary>
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties, and
        /// skips private fields marked SerializeField. Unity's JsonUtility does the reverse on both
        /// points: it writes public and SerializeField fields but not properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        /// <summary>
        /// prettyPrint is ignored and the output is always compact, where Unity indents it when the
        /// flag is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) { return ToJson(obj); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
