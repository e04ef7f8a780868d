/*
 * Loads one asset bundle per BundleType and caches every asset inside it in a dictionary keyed by
 * asset name. The bundle is read either as plain data with LoadFromFileAsync, or as a .bytes file
 * that is decrypted in memory. After the assets are loaded, InitConfig builds sound, animation and
 * symbol configs from text assets whose keys start with a prefix derived from the assets path. The
 * getters flatten "/" to "__" before looking up a key. A static dictionary holds at most one
 * loader per BundleType: the static LoadAll creates a loader on demand through
 * CreateResourcesLoader and runs its load coroutine, and Clear empties it again. GetSound,
 * GetAnimation and the symbol getters use the configs directly, so they need a finished load that
 * found those config assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using CalneTia;
using PritaTra;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalviVan
{
    public class ResourcesLoader : AssetBundleLoader
    {
        protected SoundConfig _SoundConfig;
        protected SymbolConfig _SymbolConfig;
        protected AnimationConfig _AnimationConfig;
        /// <summary>
        /// Keys are asset.name values. The first asset with a given name is kept and later
        /// duplicates are only logged. Lookups turn "/" into "__" first, so a key must be stored in
        /// that flattened form to be found.
        /// </summary>
        public IDictionary<string, UnityEngine.Object> _assetsDictonary = new Dictionary<string, UnityEngine.Object>();

        public string AssetsPath { get; protected set; }
        public bool Is_Encrypt { get; protected set; }

        protected AssetBundleCreateRequest bundleCreateRequest;
        protected AssetBundle assetBundle;
        protected Theme theme;
        /// <summary>
        /// Fraction from 0 to 1. LoadAssets raises it per asset path and sets it to exactly 1 at
        /// the end; IsFinished and GetPercentage read it, and Clear resets it.
        /// </summary>
        private float _loadingPercentage;
        public BundleType CurBundleType { get; protected set; }

        /// <summary>
        /// The path is lowercased before it is stored. With the default is_encrypt of false,
        /// LoadAll reads the bundle file directly instead of decrypting it.
        /// </summary>
        public ResourcesLoader(BundleType bundleType, string assetsPath, bool is_encrypt = false)
        {
            CurBundleType = bundleType;
            Is_Encrypt = is_encrypt;
            SetAssetsPath(assetsPath.ToLower());
        }

        /// <summary>
        /// Unlike the string constructor, this one defaults to encrypted loading. The assets path
        /// comes from the theme's lowercased resource name, and the theme is kept because LoadAll
        /// and GetAssetsPrefix read it.
        /// </summary>
        public ResourcesLoader(BundleType bundleType, Theme theme, bool is_encrypt = true)
        {
            CurBundleType = bundleType;
            if (theme == null) Debug.LogError("ResourcesLoader if (theme == null) bundleType = " + bundleType);
            Is_Encrypt = is_encrypt;
            this.theme = theme;
            SetAssetsPath(theme.GetResourceName().ToLower());
        }

        /// <summary>
        /// Order matters here. The configs and the asset cache are emptied before
        /// Resources.UnloadUnusedAssets runs, so this loader no longer holds references to its
        /// objects. AssetBundle.UnloadAllAssetBundles(true) then acts on every bundle still loaded
        /// in the process, not only this one.
        /// </summary>
        public virtual void Clear()
        {
            if (null != _AnimationConfig) _AnimationConfig.Clear();
            if (null != _SymbolConfig) _SymbolConfig.Clear();
            if (null != _SoundConfig) _SoundConfig.Clear();
            if (null != _assetsDictonary) _assetsDictonary.Clear();
            _loadingPercentage = 0f;
            var loader = GetAssetBundleLoader(CurBundleType);
            // The static slot is set to null rather than removed, so GetAssetBundleLoader returns
            // null and the next static LoadAll creates a fresh loader for this type.
            if (loader != null) _assetBundleLoaderDict[CurBundleType] = null;

            Resources.UnloadUnusedAssets();
            AssetBundle.UnloadAllAssetBundles(true);
        }

        public IDictionary<string, UnityEngine.Object> GetGameObjectCache()
        {
            return _assetsDictonary;
        }

        public AnimationConfig GetAnimationConfig()
        {
            return _AnimationConfig;
        }
        
        
        public void SetAssetsPath(string assetsPath)
        {
            AssetsPath = assetsPath;
        }

        /// <summary>
        /// Once progress has passed 0.999, further calls do nothing. A load that failed earlier
        /// leaves progress below that, so calling again retries it.
        /// </summary>
        public IEnumerator LoadAll()
        {
            if (IsFinished()) yield break;
            yield return LoadAll(Is_Encrypt);
        }

        public void Cleanup()
        {
            Clear();
        }

        /// <summary>
        /// Encrypted theme loaders read "&lt;lowercased version name&gt;.bytes". Other encrypted
        /// loaders read AssetsPath directly. Unencrypted loaders open the bundle file from the full
        /// path of AssetsPath.
        /// </summary>
        protected virtual IEnumerator LoadAll(bool is_encrypt)
        {
            if (AssetsPath == null)
                throw new Exception("Assets Path is Not Set!");

            if (is_encrypt)
            {
                if (null != theme)
                {
                    yield return LoadAndDecryptAll(theme.GetResourceVersionName().ToLower() + ".bytes");
                }
                else
                {
                    yield return LoadAndDecryptAll(AssetsPath);
                }
            }
            else
            {
                var fullPath = FileUtils.GetWWWFullPath(AssetsPath);
                bundleCreateRequest = AssetBundle.LoadFromFileAsync(fullPath);
                yield return bundleCreateRequest;

                // If the file could not be opened, assetBundle is null and LoadAssets logs the
                // failure and stops, leaving progress at 0.
                assetBundle = bundleCreateRequest.assetBundle;
                yield return (LoadAssets());
            }
        }

        /// <summary>
        /// Reads the whole file into memory with WWW, decrypts it with XXTEA using a fixed key, and
        /// builds the bundle from the decrypted bytes. Decryption returning null counts as failed
        /// validation.
        /// </summary>
        public virtual IEnumerator LoadAndDecryptAll(string localPath)
        {
            var fullPath = FileUtils.GetWWWFullPath(localPath, true);
            Debug.Log("Start to Load theme resources at: " + fullPath);
            var www = new WWW(fullPath);
            yield return www;

            var data = XXTEADecrypt.Decrypt(www.bytes, "ASSET_BUNDLE_KEY_PLACEHOLDER");
            // When validation fails, the user gets a toast, the copy in the local cache is deleted
            // so it can be downloaded again, and the "Loading_lobby" scene is reloaded. Progress
            // is left unchanged.
            if (null == data)
            {
                PlatformHelper.GetPlatformHelper().Toast("Assets validation failed, you need to download the newest assets!");
                Debug.LogError("failed loading " + fullPath);
                var fullPatha = FileUtils.GetFullPath(localPath, FileUtils.FileStorageLocation.LocalCache);

                FileUtils.RemoveFile(fullPatha);
                SceneManager.LoadScene("Loading_lobby");
                yield break;
            }

            Debug.LogFormat("读取文件长度: {0}, 解密后长度: {1}", www.bytes.Length, data.Length);
            bundleCreateRequest = AssetBundle.LoadFromMemoryAsync(data);
            yield return bundleCreateRequest;

            // If the decrypted bytes are not a valid bundle, loading stops with progress still at
            // 0, so IsFinished stays false.
            if (bundleCreateRequest.assetBundle == null)
            {
                Debug.LogError("failed loading " + fullPath);
                yield break;
            }

            assetBundle = bundleCreateRequest.assetBundle;
            yield return (LoadAssets());
        }

        /// <summary>
        /// The load name is reported to GameManager before the null check, so it is set even when
        /// this load fails.
        /// </summary>
        private IEnumerator LoadAssets()
        {
            GameManager.Instance.SetLoadResName("type = " + CurBundleType + " path = " + AssetsPath);
            if (assetBundle == null)
            {
                Debug.LogError("assetBundle == null type= " + CurBundleType + " path = " + AssetsPath);
                yield break;
            }

            var nameArray = assetBundle.GetAllAssetNames();

            if (nameArray == null)
            {
                Debug.LogErrorFormat("LoadAssets assBundle.nameArray {0} == null", CurBundleType);
                yield break;
            }

            for (var i = 0; i < nameArray.Length; i++)
            {
                var path = nameArray[i];
                if (string.IsNullOrEmpty(path))
                {
                    Debug.LogError("assetBundle  = [" + assetBundle.name + "] path = [" + path + "] idx =[" + i + "] beforPath =[" +
                                   (i == 0 ? string.Empty : nameArray[i - 1]) + "]");
                    continue;
                }

                if (!assetBundle.Contains(path)) continue;

                // LoadAssetWithSubAssetsAsync returns nested objects as well, for example each
                // sprite inside a texture, and each of them is cached under its own name.
                var request = assetBundle.LoadAssetWithSubAssetsAsync(path);
                yield return request;
                yield return new WaitUntil(() => request.isDone);
                foreach (var asset in request.allAssets)
                {
                    if (asset == null) continue;
                    if (_assetsDictonary.ContainsKey(asset.name))
                        Debug.LogWarning("Resource Alrady Added: " + asset.name);
                    else
                        _assetsDictonary.Add(asset.name, asset);
                    ;
                }

                // For example, with 4 asset names each processed path adds 0.25. Skipped names add
                // nothing, but the fixed assignment after the loop still brings the total to 1.
                _loadingPercentage += 1.0f / nameArray.Length;
            }
            _loadingPercentage = 1.0f;
            Debug.Log("Finished to Load theme resources at: " + AssetsPath);
            // The configs are built before the bundle is unloaded. Unload(false) frees the bundle
            // itself but keeps the objects already loaded, which stay reachable through the cache.
            InitConfig();
            assetBundle.Unload(false);
        }

        /// <summary>
        /// Each config is rebuilt only when its text asset exists under "&lt;prefix&gt;sounds",
        /// "&lt;prefix&gt;animation" or "&lt;prefix&gt;symbol"; otherwise the field keeps its
        /// earlier value. ToString on a TextAsset yields its text.
        /// </summary>
        public void InitConfig()
        {
            double time1 = PritaTra.TimeUtils.GetCurrentSeconds();

            var soundsPath = GetAssetsPrefix() + "sounds";
            if (_assetsDictonary.ContainsKey(soundsPath))
            {
                var sounds_str = _assetsDictonary[soundsPath].ToString();
                _SoundConfig = new SoundConfig(sounds_str);
            }

            var animationPath = GetAssetsPrefix() + "animation";
            if (_assetsDictonary.ContainsKey(animationPath))
            {
                var animation_str = _assetsDictonary[animationPath].ToString();
                _AnimationConfig = new AnimationConfig(animation_str);
            }


            var symbolPath = GetAssetsPrefix() + "symbol";
            if (_assetsDictonary.ContainsKey(symbolPath))
            {
                var config_str = _assetsDictonary[symbolPath].ToString();
                _SymbolConfig = new SymbolConfig(config_str);
            }

            double time2 = PritaTra.TimeUtils.GetCurrentSeconds();

            Debug.LogFormat("Finished Init {0} Config, taking time: {1}", AssetsPath, time2 - time1);
        }


        /// <summary>
        /// Progress reaches 1 only after LoadAssets has run to completion, so this stays false
        /// after a failed or partial load.
        /// </summary>
        public bool IsFinished()
        {
            return GetPercentage() > 0.999f;
        }

        public virtual float GetPercentage()
        {
            var percentage = 0f;
            percentage += _loadingPercentage * 1.0f;
            return percentage;
        }


        protected string GetAssetsPath()
        {
            return AssetsPath;
        }

        /// <summary>
        /// Takes the part before the first '.' and replaces every "/" with "__". For example
        /// "slots/basics" gives "slots__basics__". A loader built from a theme uses the lowercased
        /// resource name instead of AssetsPath.
        /// </summary>
        protected virtual string GetAssetsPrefix()
        {
            var str = this.AssetsPath;
            if (null != theme)
            {
                str = theme.GetResourceName().ToLower();
            }

            str = str.Split('.')[0];
            return str.Replace("/", "__") + "__";
        }

        /// <summary>
        /// The sound config maps a logical name to an asset path, and GetAudioClip flattens that
        /// path. If the config has no path for the name, the result is null.
        /// </summary>
        public virtual AudioClip GetSound(string name)
        {
            var path = _SoundConfig.GetPath(name);
            if (path != null) return GetAudioClip(path);
            return null;
        }

        /// <summary>
        /// The path list entries are used as keys directly, without flattening. A missing frame is
        /// logged and skipped, so the list can be shorter than configured. An asset that is not a
        /// Sprite is added as null.
        /// </summary>
        public virtual List<Sprite> GetAnimation(string name)
        {
            var pathList = _AnimationConfig.GetPathList(name);
            var spriteList = new List<Sprite>();
            if (null == pathList)
            {
                Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Animation: {1}", AssetsPath, name));
                return null;
            }

            foreach (var path in pathList)
            {
                if (!_assetsDictonary.TryGetValue(path, out var obj))
                {
                    Debug.LogError(string.Format("AssetsBundle:{0}  Cann't Find Animation path: {1}, paht : {2}", AssetsPath, name, path));
                    continue;
                }

                spriteList.Add(obj as Sprite);
            }

            return spriteList;
        }

        /// <summary>
        /// Only the first path in the list is used, which matches the single-entry list that
        /// GetAnimationType reports as SPINE.
        /// </summary>
        public virtual GameObject GetSpinAnimation(string name)
        {
            var pathList = _AnimationConfig.GetPathList(name);
            if (null != pathList) return _assetsDictonary[pathList[0]] as GameObject;
            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Animation: {1}", AssetsPath, name));
            return null;
        }

        /// <summary>
        /// The entry count decides the type. One path means SPINE. Any other count, including an
        /// empty list, means FRAME. No config entry means NONE.
        /// </summary>
        public virtual AnimationType GetAnimationType(string name)
        {
            var pathList = _AnimationConfig.GetPathList(name);
            if (null == pathList) return AnimationType.NONE;
            if (pathList.Count == 1) return AnimationType.SPINE;
            return AnimationType.FRAME;
        }

        public Symbol GetSymbol(int itemId)
        {
            return _SymbolConfig.GetSymbol(itemId);
        }

        public List<Symbol> GetSymbolList()
        {
            return _SymbolConfig.GetSymbolList();
        }

        public List<Symbol> GetSymbolAnimationList()
        {
            return _SymbolConfig.GetSymbolAnimationList();
        }


        /// <summary>
        /// The name is not flattened here. A hit is parsed as JSON from the asset's text.
        /// </summary>
        public JsonData GetJsonData(string name)
        {
            if (_assetsDictonary.ContainsKey(name)) return JsonMapper.ToObject(_assetsDictonary[name].ToString());

            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Resource: {1}", AssetsPath, name));
            return null;
        }

        /// <summary>
        /// For example "ui/btn" becomes the key "ui__btn". If the key exists but holds something
        /// other than a Sprite, the result is null and nothing is logged.
        /// </summary>
        public virtual Sprite GetSprite(string path)
        {
            path = path.Replace("/", "__");
            if (_assetsDictonary.ContainsKey(path)) return _assetsDictonary[path] as Sprite;

            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Resource: {1}", AssetsPath, path));
            return null;
        }

        public virtual GameObject GetGameObject(string path)
        {
            path = path.Replace("/", "__");
            if (_assetsDictonary.ContainsKey(path)) return _assetsDictonary[path] as GameObject;

            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Resource: {1}", AssetsPath, path));
            return null;
        }

        /// <summary>
        /// JsonData is special-cased because the cache holds text assets, not parsed JSON. Their
        /// text is parsed on each call. Any other T is a plain "as" cast, and an error is logged
        /// when the cast gives null.
        /// </summary>
        public virtual T Find<T>(string path) where T : class
        {
            var key = path.Replace("/", "__");
            if (_assetsDictonary.ContainsKey(key))
            {
                if (typeof(T) == typeof(JsonData))
                {
                    T json = JsonMapper.ToObject(_assetsDictonary[key].ToString()) as T;
                    Debug.LogError("ResourcesLoader JsonData failure path= " + path + " key= " + key);
                    return json;
                }
                else
                {
                    T ass = _assetsDictonary[key] as T;
                    if (ass == null)
                    {
                        Debug.LogError("ResourcesLoader convert T failure  = " + typeof(T) + " path= " + path + " key= " + key);
                    }

                    return ass;
                }
            }
            else
            {
                Debug.LogWarning(string.Format("AssetsBundle:{0} Type ={1},  Cann't Find Resource: {1}", AssetsPath, typeof(T), key));
            }

            return default;
        }

        public virtual AnimationClip GetAnimationClip(string path)
        {
            path = path.Replace("/", "__");
            if (_assetsDictonary.ContainsKey(path)) return _assetsDictonary[path] as AnimationClip;

            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find AnimationClip Resource: {1}", AssetsPath, path));
            return null;
        }

        public virtual AudioClip GetAudioClip(string path)
        {
            path = path.Replace("/", "__");
            if (_assetsDictonary.ContainsKey(path)) return _assetsDictonary[path] as AudioClip;

            Debug.LogWarning(string.Format("AssetsBundle:{0}  Cann't Find Resource: {1}", AssetsPath, path));
            return null;
        }

        /// <summary>
        /// A null name returns false. Otherwise the name is flattened the same way the getters
        /// flatten it.
        /// </summary>
        public bool Contains(string name)
        {
            if (name == null) return false;
            var tname = name.Replace("/", "__");
            return _assetsDictonary.ContainsKey(tname);
        }

        /// <summary>
        /// An exception from the sound config, such as when no config was loaded, is logged and
        /// treated as "not present". An unknown name gives a null path, which Contains turns into
        /// false.
        /// </summary>
        public bool ContainsSounds(string name)
        {
            try
            {
                var path = _SoundConfig.GetPath(name);
                return Contains(path);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        #region StaticMethods

        /// <summary>
        /// Registry with at most one loader per BundleType. Cleared entries are stored as null
        /// rather than removed.
        /// </summary>
        protected static Dictionary<BundleType, ResourcesLoader> _assetBundleLoaderDict { get; private set; }

        /// <summary>
        /// Guards the check-and-create step in the static LoadAll methods. The load coroutine
        /// itself runs outside the lock.
        /// </summary>
        protected static object lockObj = new object();

        static ResourcesLoader()
        {
            _assetBundleLoaderDict = new Dictionary<BundleType, ResourcesLoader>();
        }

        /// <summary>
        /// Every string-path case uses the string constructor, which is unencrypted unless told
        /// otherwise, so only slots_theme, built from a Theme, decrypts. lobby_aloneloading2theme
        /// and lobby_promotion need a path string in exObj, and slots_theme needs a Theme. Without
        /// it they log and return null, as do none and any unlisted type.
        /// </summary>
        protected static ResourcesLoader CreateResourcesLoader(BundleType resourcesType, object exObj = null)
        {
            switch (resourcesType)
            {
                case BundleType.lobby_lobby:
                    return new ResourcesLoader(resourcesType, "home");
                case BundleType.lobby_icons:
                    return new ResourcesLoader(resourcesType, "icons", false);

                case BundleType.lobby_dailybonus:
                    return new ResourcesLoader(resourcesType, "roulette", false);

                case BundleType.lobby_rewards:
                    return new ResourcesLoader(resourcesType, "encourage", false);

                case BundleType.lobby_shop:
                    return new ResourcesLoader(resourcesType, "store", false);

                case BundleType.lobby_pigbank:
                    return new ResourcesLoader(resourcesType, "deposit", false);

                case BundleType.lobby_loading:
                    return new ResourcesLoader(resourcesType, "diagram", false);

                case BundleType.lobby_aloneloading2theme:
                    if (exObj == null)
                    {
                        Debug.LogError("resourcesType = " + resourcesType + "请传theme loading的路径stirng");
                        return null;
                    }
                    else
                    {
                        var loadingpath = exObj as string;
                        return new ResourcesLoader(resourcesType, loadingpath, false);
                    }

                case BundleType.lobby_gamebase:
                    return new ResourcesLoader(resourcesType, "basegame", false);

                case BundleType.lobby_setting:
                    return new ResourcesLoader(resourcesType, "setup", false);

                case BundleType.lobby_promotion:
                    if (exObj == null)
                    {
                        Debug.LogError("resourcesType = " + resourcesType + "请传lobby_promotion的路径stirng");
                        return null;
                    }
                    else
                    {
                        var assetBundle = exObj as string;
                        return new ResourcesLoader(resourcesType, assetBundle, false);
                    }

                case BundleType.lobby_inbox:
                    return new ResourcesLoader(resourcesType, "inbox", false);

                case BundleType.lobby_mothCard:
                    return new ResourcesLoader(resourcesType, "yueka", false);

                case BundleType.lobby_vip:
                    return new ResourcesLoader(resourcesType, "vip", false);

                case BundleType.slots_base:
                    return new ResourcesLoader(resourcesType, "slots/basics");

                case BundleType.slots_basejackpot:
                    return new ResourcesLoader(resourcesType, "slots/jackpotbase", false);

                case BundleType.slots_baselightninglink:
                    return new ResourcesLoader(resourcesType, "slots/lightninglinkbase");

                case BundleType.slots_theme:
                    if (exObj == null)
                    {
                        Debug.LogError("resourcesType = " + resourcesType + "请传slots_theme的Theme类实例");
                        return null;
                    }
                    else
                    {
                        var tmpTheme = exObj as Theme;
                        return new ResourcesLoader(resourcesType, tmpTheme);
                    }

                case BundleType.none:
                default:
                    break;
            }

            return default;
        }

        /// <summary>
        /// 获取加载器
        /// </summary>
        public static ResourcesLoader GetAssetBundleLoader(BundleType resourcesType)
        {
            // Returns null for a type that was never loaded or has been cleared.
            ResourcesLoader loader = null;
            _assetBundleLoaderDict.TryGetValue(resourcesType, out loader);
            return loader;
        }

        /// <summary>
        /// 获取这个系列相关子主题的bundle
        /// </summary>
        public static ResourcesLoader GetSeriesAssetBundleLoader(BundleType bundleType = BundleType.none)
        {
            // With none and a selected theme, the series type is looked up from the theme's
            // lowercased name. With no selected theme the type stays none, and the lookup normally
            // finds nothing.
            if (bundleType == BundleType.none && null != ThemeListBtnManager.theme)
            {
                bundleType = ThemeManager.GetInstance()
                    .GetThmemSeriesBundleType(ThemeListBtnManager.theme.Name.ToLower());
            }

            return GetAssetBundleLoader(bundleType);
        }

        /// <summary>
        /// 清理当前类型对应的加载器
        /// </summary>
        public static ResourcesLoader ClearAssetBundleLoader(BundleType resourcesType)
        {
            // The result is always null: either no loader was registered, or the loader was
            // cleaned up and its slot nulled. Cleanup also nulls the loader's own CurBundleType
            // slot.
            ResourcesLoader loader = GetAssetBundleLoader(resourcesType);
            if (null != loader)
            {
                loader.Cleanup();
                loader = null;
                _assetBundleLoaderDict[resourcesType] = null;
            }

            return loader;
        }

        /// <summary>
        /// 清理主题系主题
        /// </summary>
        public static ResourcesLoader ClearSeriesAssetBundleLoader(BundleType bundleType = BundleType.none)
        {
            if (bundleType == BundleType.none && null != ThemeListBtnManager.theme)
            {
                bundleType = ThemeManager.GetInstance()
                    .GetThmemSeriesBundleType(ThemeListBtnManager.theme.Name.ToLower());
            }

            // If no series type could be resolved, nothing is cleared.
            if (bundleType != BundleType.none)
            {
                return ClearAssetBundleLoader(bundleType);
            }

            return default;
        }

        /// <summary>
        /// 清理所有类型的加载器
        /// </summary>
        public static void ClearAllAssetBundleLoader()
        {
            // Covers every enum value, including none. Each loader found runs Clear, which calls
            // AssetBundle.UnloadAllAssetBundles on its own.
            var enumArray = Enum.GetValues(typeof(BundleType));
            foreach (BundleType bundleType in enumArray)
            {
                ClearAssetBundleLoader(bundleType);
            }
        }

        /// <summary>
        /// 加载当前加载器
        /// </summary>
        public static IEnumerator LoadAll(BundleType resourcesType, bool resetLoad = false, object exObj = null)
        {
            // With resetLoad the existing loader is cleaned up, and since ClearAssetBundleLoader
            // returns null, a new one is always created and registered. Without resetLoad an
            // existing loader is reused, and its LoadAll returns at once if it already finished.
            var loader = GetAssetBundleLoader(resourcesType);
            lock (lockObj)
            {
                if (resetLoad)
                {
                    loader = ClearAssetBundleLoader(resourcesType);
                }

                if (loader == null)
                {
                    loader = CreateResourcesLoader(resourcesType, exObj);
                    _assetBundleLoaderDict[resourcesType] = loader;
                }
            }

            if (loader == null)
            {
                Debug.LogError("resourcesType = " + resourcesType + "的资源加载错误，请确定CreateResourcesLoader函数里有这种类型加载");
                yield break;
            }
            yield return (loader.LoadAll());
        }

        /// <summary>
        /// 加载这个系列相关子主题的bundle
        /// </summary>
        public static IEnumerator LoadAllSeries(object exObj = null)
        {
            if (null == ThemeListBtnManager.theme)
                yield break;

            // Does nothing when no theme is selected or the theme has no series type. Otherwise it
            // works like the static LoadAll without a reset.
            var resourcesType = ThemeManager.GetInstance().GetThmemSeriesBundleType(ThemeListBtnManager.theme.Name.ToLower());
            if (resourcesType == BundleType.none)
                yield break;

            var loader = GetSeriesAssetBundleLoader(resourcesType);
            lock (lockObj)
            {
                if (loader == null)
                {
                    loader = CreateResourcesLoader(resourcesType, exObj);
                    _assetBundleLoaderDict[resourcesType] = loader;
                }
            }

            if (loader == null)
            {
                Debug.LogError("resourcesType = " + resourcesType + "的Series系列资源加载错误，请确定CreateResourcesLoader函数里有这种类型加载");
                yield break;
            }
            yield return (loader.LoadAll());
        }

        #endregion
    }
}
