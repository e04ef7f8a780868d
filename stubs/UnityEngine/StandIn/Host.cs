// Stands in for the Unity engine's player loop: the registry of scene objects, the lifecycle calls
// (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy), Destroy at the
// end of the frame, and scene loading by registered name. Not a Unity API: the Player and the
// tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Host
    {
        /// <summary>Held while a frame runs and while another thread touches the object registry.</summary>
        public static readonly object Lock = new object();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static string ActiveSceneName { get; private set; } = string.Empty;

        static int mainThread = -1;

        /// <summary>The thread that runs the frames, as the engine's main thread.</summary>
        internal static bool IsMainThread
        {
            // Until the first Frame call, every thread counts as the main thread. After that, only
            // the thread that ran the latest frame does, whereas the engine has one fixed main
            // thread.
            get { return mainThread == -1 || mainThread == Environment.CurrentManagedThreadId; }
        }

        /// <summary>True for the Player (time runs with the wall clock), false for tests (each frame advances a fixed step).</summary>
        public static bool RealTime { get; set; }

        /// <summary>The game time one test frame advances.</summary>
        public static float FrameStep { get; set; } = 1f / 30f;

        public static bool QuitRequested { get; internal set; }

        /// <summary>What Application.platform answers: the Player's setting, LinuxPlayer unless set (and after Reset).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Presses a key: Input.GetKeyDown is true for it in the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>Runs an action at the start of the next frame, as the engine delivers a native plugin's message.</summary>
        internal static void NextFrame(Action action) { lock (Lock) nextFrame.Add(action); }

        public static string ResourcesPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Bundles");
        public static string DataPath { get; set; } =
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");

        /// <summary>Registers the builder that makes a scene's root objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static float RealSeconds { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            lock (Lock) return objects.Where(o => !o.destroyed).ToArray();
        }

        internal static void Register(GameObject go)
        {
            lock (Lock) { objects.Add(go); roots.Add(go); }
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return roots.IndexOf(go); }

        /// <summary>A scene object that stands for a part of a scene file that is not written: it holds what is asked of it.</summary>
        public static GameObject CreatePlaceholder(string name) { return Placeholders.Make(name, false); }

        public static IList<GameObject> Roots() { lock (Lock) return roots.Where(r => !r.destroyed).ToList(); }

        // ---- components and the lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            lock (Lock)
            {
                if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Debug.LogError("AddComponent asking for invalid type " + type);
                    return null;
                }
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    if (type == typeof(RectTransform)) EnsureRectTransform(go);
                    return go.transform;
                }
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                        if (t != null && go.GetComponents(t).Length == 0 && !t.IsAbstract) AddComponent(go, t);
                var c = (Component)Activator.CreateInstance(type, true);
                c.owner = go;
                go.components.Add(c);
                if (go.placeholder) Placeholders.Fill(c);
                var b = c as MonoBehaviour;
                if (b != null && !go.isAsset)
                {
                    behaviours.Add(b);
                    if (go.activeInHierarchy) Activate(b);
                }
                return c;
            }
        }

        internal static void Adopt(MonoBehaviour b) { behaviours.Add(b); }

        internal static void EnsureRectTransform(GameObject go)
        {
            if (go.transform is RectTransform) return;
            var old = go.transform;
            var rt = new RectTransform();
            old.CopyTo(rt);
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            foreach (var child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
            go.components.Remove(old);
            old.destroyed = true;
            go.AttachTransform(rt);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Lifecycle.Call(b, "Awake");
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Lifecycle.Call(b, "OnEnable");
            }
            if (b.enabled && !b.started && !b.startQueued)
            {
                b.startQueued = true;
                pendingStarts.Add(b);
            }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Lifecycle.Call(b, "OnDisable");
        }

        internal static void OnBecameActive(GameObject go)
        {
            lock (Lock)
            {
                foreach (var g in go.transform.SelfAndDescendants(false).ToArray())
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                        if (!b.destroyed && g.activeInHierarchy) Activate(b);
            }
        }

        internal static void OnBecameInactive(GameObject go)
        {
            lock (Lock)
            {
                foreach (var g in go.transform.SelfAndDescendants(true).ToArray())
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Deactivate(b);
                        Coroutines.StopAll(b);
                    }
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            var b = behaviour as MonoBehaviour;
            if (b == null || b.gameObject == null || !b.gameObject.activeInHierarchy || b.gameObject.isAsset) return;
            if (b.enabled) Activate(b); else Deactivate(b);
        }

        internal static bool Send(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Lifecycle.FindMethod(b.GetType(), methodName, 1) ?? Lifecycle.FindMethod(b.GetType(), methodName, 0);
                if (m == null) continue;
                any = true;
                Lifecycle.Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            lock (Lock) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            lock (Lock)
            {
                if (obj.destroyed) return;
                var go = obj as GameObject;
                if (go != null) { DestroyGameObject(go); return; }
                var c = obj as Component;
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (c != null)
                {
                    DestroyComponent(c);
                    c.owner?.components.Remove(c);
                    return;
                }
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                Deactivate(b);
                if (b.awoken) Lifecycle.Call(b, "OnDestroy");
                Coroutines.StopAll(b);
                Invokes.Cancel(b, null);
                behaviours.Remove(b);
                pendingStarts.Remove(b);
            }
            c.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = go.transform.SelfAndDescendants(true).ToArray();
            if (go.activeInHierarchy) OnBecameInactive(go);
            foreach (var g in all)
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
            var p = go.transform.parentTransform;
            if (p != null) p.children.Remove(go.transform);
            foreach (var g in all)
            {
                g.destroyed = true;
                objects.Remove(g);
                roots.Remove(g);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(string name) { lock (Lock) pendingScene = name; }

        internal static bool SceneLoadPending { get { return pendingScene != null; } }

        internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

        static void DoLoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var r in roots.ToArray())
                if (!r.keptOnLoad) DestroyNow(r);
            ActiveSceneName = name;
            Time.OnLevelLoaded();
            Debug.Log("Loaded scene " + name);
            // The new roots come from the registered C# builder rather than from a scene file as
            // in Unity. Old roots not kept on load were destroyed above, and a name that was never
            // registered only logs the error and leaves the current scene in place.
            scenes[name]();
            UnityEngine.SceneManagement.SceneManager.RaiseLoaded(name);
        }

        // ---- the frame ----

        /// <summary>Runs one frame; dt is the unscaled time it covers (a fixed step in tests).</summary>
        public static void Frame(float dt)
        {
            lock (Lock)
            {
                mainThread = Environment.CurrentManagedThreadId;
                Time.Advance(dt);
                Input.NextFrame();
                var due = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (var action in due) action();
                RunStarts();
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Coroutines.Resume(Coroutines.Phase.Fixed);
                }
                Broadcast("Update");
                Invokes.Run();
                Coroutines.Resume(Coroutines.Phase.Normal);
                Broadcast("LateUpdate");
                Coroutines.Resume(Coroutines.Phase.EndOfFrame);
                RunDestroys();
                if (pendingScene != null) DoLoadScene();
            }
        }

        /// <summary>Runs frames of FrameStep game time until the condition holds; false if maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(FrameStep);
                if (QuitRequested) break;
            }
            return condition();
        }

        /// <summary>
        /// Runs frames of FrameStep game time until the condition holds, resting a millisecond between
        /// frames so that other threads (the network) keep up; false if the real timeout passes first.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < timeout)
            {
                if (condition()) return true;
                Frame(FrameStep);
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame(FrameStep);
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var ready = pendingStarts.Where(b => b.isActiveAndEnabled).ToArray();
                if (ready.Length == 0) break;
                foreach (var b in ready)
                {
                    pendingStarts.Remove(b);
                    b.startQueued = false;
                    if (b.started || b.destroyed) continue;
                    b.started = true;
                    var m = Lifecycle.FindMethod(b.GetType(), "Start", 0);
                    if (m == null) continue;
                    var result = Lifecycle.Invoke(b, m, null);
                    var routine = result as System.Collections.IEnumerator;
                    if (routine != null && !b.destroyed) b.StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Lifecycle.Call(b, method);
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.time).ToArray();
            foreach (var d in due)
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>Destroys every object and clears the clock, the scenes' state and PlayerPrefs' cache (for tests).</summary>
        public static void Reset()
        {
            lock (Lock)
            {
                foreach (var r in roots.ToArray()) DestroyNow(r);
                objects.Clear(); roots.Clear(); behaviours.Clear(); pendingStarts.Clear(); destroyQueue.Clear();
                Coroutines.Clear();
                Invokes.Clear();
                pendingScene = null;
                ActiveSceneName = string.Empty;
                QuitRequested = false;
                Platform = RuntimePlatform.LinuxPlayer;
                nextFrame.Clear();
                Input.Press(KeyCode.None);
                Input.NextFrame();
                AndroidJavaObject.Reset();
                Time.Reset();
                PlayerPrefs.Reload();
            }
        }
    }

    /// <summary>Finds and calls the lifecycle and message methods by name, as the engine does.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            lock (cache)
            {
                if (cache.TryGetValue(key, out found)) return found;
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition
                            && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
                    if (found != null) break;
                }
                cache[key] = found;
                return found;
            }
        }

        public static void Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m != null) Invoke(b, m, null);
        }

        public static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, b);
                return null;
            }
        }
    }
}
