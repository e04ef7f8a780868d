// Stands in for the Unity engine's assets: Resources (text assets read from Resources/, blank
// placeholders for the missing art), TextAsset, Sprite, Texture2D, AudioClip, Font, Material,
// Shader, and AssetBundle read as a zip archive or a folder whose entries are its assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? string.Empty); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }

        internal static readonly string[] Extensions = { ".json", ".txt", ".bytes" };
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Always returns true for any non-null array and neither decodes the bytes nor changes
        /// width or height, unlike Unity, which decodes PNG or JPG data, resizes the texture to the
        /// image and returns false on data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; } = new Rect(0, 0, 2, 2);
        public Texture2D texture { get; internal set; }
        public Vector2 pivot { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, whereas Unity gives the clip's real duration in
        /// seconds.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, even one that exists nowhere, while Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the shader and colour are copied; values set through SetFloat, SetColor, SetTexture
        /// or SetInt, and mainTexture, are left out, whereas Unity's copy constructor copies every
        /// property.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public void SetInt(string name, int value) { properties[name] = value; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A text asset from Resources/&lt;path&gt;.json|.txt|.bytes, or null.</summary>
        internal static TextAsset LoadText(string path)
        {
            foreach (var ext in TextAsset.Extensions)
            {
                string file = Path.Combine(Host.ResourcesPath, path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            }
            return null;
        }

        public static Object Load(string path)
        {
            return (Object)LoadText(path) ?? Prefab(path);
        }

        /// <summary>The prefab described in Resources/&lt;path&gt;.prefab, or a placeholder.</summary>
        static GameObject Prefab(string path)
        {
            // A path with no asset still yields a placeholder GameObject here, where Unity's
            // Resources.Load returns null.
            string file = Path.Combine(Host.ResourcesPath, path + ".prefab");
            return File.Exists(file)
                ? Placeholders.FromDescription(Path.GetFileName(path), File.ReadAllText(file), true)
                : Placeholders.Make(Path.GetFileName(path), true);
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Object)) return Load(path);
            if (type == typeof(GameObject)) return Prefab(path);
            // Any other type gets a blank instance even when nothing exists at the path, so
            // callers never see the null that Unity returns for a missing resource.
            return Blank(Path.GetFileName(path), type);
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Always empty, while Unity loads every matching asset in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        /// <summary>
        /// The asset is loaded and set before the request is returned, where Unity loads it over
        /// later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>
        /// Does nothing, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        /// <summary>A blank asset of the asked type standing for missing art.</summary>
        internal static Object Blank(string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Placeholders.Make(name, true);
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : Placeholders.Make(name, true).GetComponent(type);
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    /// <summary>The load happens when the request completes, in a later frame (or at once when assetBundle is read first).</summary>
    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly Func<AssetBundle> load;
        readonly int frame = Time.frameCount;
        AssetBundle bundle;
        bool loaded;

        internal AssetBundleCreateRequest(Func<AssetBundle> load)
        {
            this.load = load;
            doneWhen = () => Time.frameCount > frame && Complete();
        }

        bool Complete()
        {
            if (!loaded) { loaded = true; bundle = load(); }
            return true;
        }

        public AssetBundle assetBundle { get { Complete(); return bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }

    /// <summary>The engine's bundle format is not rebuilt: a bundle is a zip archive (or a folder) whose entries are its assets.</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path))
            {
                var b = new AssetBundle { name = Path.GetFileName(path) };
                foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    b.entries[Path.GetRelativePath(path, f).Replace('\\', '/')] = File.ReadAllBytes(f);
                return Loaded(b);
            }
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = FromZip(File.ReadAllBytes(path));
            if (bundle != null) bundle.name = Path.GetFileName(path);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(() => LoadFromFile(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return FromZip(binary); }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(() => LoadFromMemory(binary));
        }

        static AssetBundle FromZip(byte[] bytes)
        {
            try
            {
                var b = new AssetBundle();
                using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                {
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (var s = e.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            b.entries[e.FullName] = m.ToArray();
                        }
                    }
                }
                return Loaded(b);
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
        }

        /// <summary>
        /// Loading the same file twice adds a second bundle here, whereas Unity refuses a bundle
        /// whose files are already loaded and returns null.
        /// </summary>
        static AssetBundle Loaded(AssetBundle b)
        {
            lock (loaded) loaded.Add(b);
            return b;
        }

        static string Stem(string entry)
        {
            string file = entry.Substring(entry.LastIndexOf('/') + 1);
            int dot = file.LastIndexOf('.');
            return dot > 0 ? file.Substring(0, dot) : file;
        }

        /// <summary>The entry an asset name stands for: the file name, its stem or its full path, ignoring case.</summary>
        string Entry(string assetName)
        {
            string stem = Stem(assetName);
            foreach (var k in entries.Keys)
                if (string.Equals(k, assetName, StringComparison.OrdinalIgnoreCase)) return k;
            foreach (var k in entries.Keys)
                if (string.Equals(Stem(k), stem, StringComparison.OrdinalIgnoreCase)) return k;
            return null;
        }

        public bool Contains(string name) { return Entry(name) != null; }

        public string[] GetAllAssetNames() { return entries.Keys.Select(k => k.ToLowerInvariant()).ToArray(); }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string key = Entry(name);
            if (key == null) return null;
            bool text = TextAsset.Extensions.Any(e => key.EndsWith(e, StringComparison.OrdinalIgnoreCase));
            if (text && (type == typeof(Object) || type == typeof(TextAsset))) return new TextAsset(Stem(key), entries[key]);
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object)) type = TypeOfEntry(key);
            if (type == typeof(GameObject) && entries[key].Length > 0 && key.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
                return Placeholders.FromDescription(Stem(key), Encoding.UTF8.GetString(entries[key]), true);
            // A non-text entry asked for as any type, such as a prefab asked for as a Sprite,
            // gives a blank of that type here, where Unity returns null when the asset is not of
            // the asked type.
            return Resources.Blank(Stem(key), type);
        }

        /// <summary>The asset type an entry stands for, from its extension: art is a blank of that type.</summary>
        static Type TypeOfEntry(string key)
        {
            switch (Path.GetExtension(key).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".psd": return typeof(Sprite);
                case ".mp3": case ".wav": case ".ogg": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".ttf": case ".fontsettings": return typeof(Font);
                case ".anim": return typeof(AnimationClip);
                default: return typeof(GameObject);
            }
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var a = LoadAsset(name, type);
            return new AssetBundleRequest { asset = a, allAssets = a == null ? new Object[0] : new[] { a } };
        }

        /// <summary>
        /// allAssets holds only the main asset, where Unity also lists its sub-assets, for example
        /// every sprite in a sheet.
        /// </summary>
        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name) { return LoadAssetAsync(name); }

        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public Object[] LoadAllAssets()
        {
            return entries.Keys.Select(k => LoadAsset(k)).Where(a => a != null).ToArray();
        }

        /// <summary>
        /// The argument is ignored and no loaded asset is destroyed, while Unity with true also
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (loaded) loaded.Remove(this);
            destroyed = true;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            AssetBundle[] all;
            lock (loaded) all = loaded.ToArray();
            foreach (var b in all) b.Unload(unloadAllObjects);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            lock (loaded) return loaded.ToArray();
        }
    }
}
