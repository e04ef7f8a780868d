// Stands in for the Unity engine's audio, particles, rendering, camera, animation, physics 2D,
// Playables, Assertions and scene management: state only, nothing is played or drawn.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        /// <summary>
        /// Playing never ends on its own, even for a non-looping clip, while in Unity isPlaying
        /// turns false once the clip finishes. The delay passed to Play is ignored.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null; } }
        public void Play() { playing = true; }
        public void Play(ulong delay) { playing = true; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, whereas Unity plays the clip and reports
        /// the source as playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        /// <summary>A view on the system's settings, as the engine's module struct is.</summary>
        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
            public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value; } }
            public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public bool loop { get { return system.loopValue; } set { system.loopValue = value; } }
        }

        internal MinMaxCurve startLifetime = new MinMaxCurve(5f), startSize = new MinMaxCurve(1f), startSpeed = new MinMaxCurve(5f);
        internal MinMaxGradient startColor = new MinMaxGradient(Color.white);
        internal float durationValue = 5f;
        internal bool loopValue = true;
        bool playing, paused;

        public MainModule main { get { return new MainModule { system = this }; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; paused = false; }
        /// <summary>
        /// withChildren is ignored, and no child system is played, paused or stopped, unlike Unity.
        /// </summary>
        public void Play(bool withChildren) { Play(); }
        public void Pause() { paused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Stop() { playing = false; paused = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { }
        public void Simulate(float t) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        /// <summary>
        /// Both names give the same object, whereas in Unity reading material makes a per-renderer
        /// copy of the shared one.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Only one material is kept: the getter returns a one-element array, and the setter keeps
        /// the first element, or null for an empty array. Unity keeps every material slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns whatever camera FindObjectOfType gives, while Unity's Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic mapping of the screen onto the world, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The mapping is orthographic even when orthographic is false, whereas Unity projects
            // with perspective then. With the default 720-pixel height and size 5, one pixel is
            // 2*5/720 ≈ 0.0139 world units.
            float unit = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { parameters["state"] = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        bool playing;
        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return playing; } }
        public bool Play() { playing = true; return true; }
        /// <summary>
        /// Returns true for any name, where Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation) { playing = true; return true; }
        public void Stop() { playing = false; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public static class RenderSettings
    {
        public static UnityEngine.Rendering.AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine.Playables
{
    public struct Playable { }

    public struct FrameData
    {
        public float deltaTime { get; set; }
        public float weight { get; set; }
    }

    public interface IPlayableBehaviour { }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(message + " " + userMessage) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void IsFalse(bool condition) { IsTrue(!condition, null); }
        public static void IsFalse(bool condition, string message) { IsTrue(!condition, message); }
        public static void IsNotNull(object value) { IsNotNull(value, null); }
        public static void IsNotNull(object value, string message)
        {
            var o = value as Object;
            if (value == null || (!ReferenceEquals(o, null) && o == null)) throw new AssertionException("Value was Null", message);
        }
        public static void IsNull(object value) { if (value != null) throw new AssertionException("Value was not Null", null); }
        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected))
                throw new AssertionException("Values are not equal. Expected: " + expected + " == " + actual, message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
        public bool isLoaded { get { return sceneName == Host.ActiveSceneName; } }
        public bool IsValid() { return !string.IsNullOrEmpty(sceneName); }
        public GameObject[] GetRootGameObjects() { return new List<GameObject>(Host.Roots()).ToArray(); }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single); }

        public static Scene GetActiveScene() { return new Scene(Host.ActiveSceneName); }

        /// <summary>Loads at the end of the frame: what is not kept with DontDestroyOnLoad goes, then the registered builder runs.</summary>
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        /// <summary>
        /// The mode is ignored, so Additive unloads the current scene like Single, unlike Unity.
        /// sceneLoaded is always raised with Single.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { progressValue = 0.9f };
            op.doneWhen = () =>
            {
                if (!op.allowSceneActivation) return false;
                if (!op.requested) { op.requested = true; Host.LoadScene(sceneName); }
                return !Host.SceneLoadPending;
            };
            return op;
        }
    }
}
