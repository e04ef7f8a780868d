/*
 * Static front that decides which registered loader answers a lookup. The theme loader is asked
 * first, then the jackpot or series loaders where a method uses them, and the base loader last.
 * Each property re-reads the static registry on every access, so a cleared loader shows up as null
 * at once. Two caches memoise animation results by name until ClearCache runs. OnExitThemeCleanup
 * and Destroy release the loaders.
 */
using System.Collections.Generic;
using EvleRio;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// 优先级高的资源加载加载
    /// </summary>
    public class SlotsResourcesLoader
    {
        /// <summary>
        /// Null results are cached too. A name that failed once keeps returning null until
        /// ClearCache, even after new loaders are loaded.
        /// </summary>
        static IDictionary<string, List<Sprite>> animationCache = new Dictionary<string, List<Sprite>>();
        static IDictionary<string, GameObject> animationSpine = new Dictionary<string, GameObject>();

        public static ResourcesLoader BaseResourcesLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.slots_base); }
        }

        public static ResourcesLoader ThemeResourcesLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.slots_theme); }
        }

        public static ResourcesLoader BaseJackpotLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.slots_basejackpot); }
        }

        /// <summary>
        /// Resolved from the currently selected theme on every access, so it changes when the
        /// selection changes.
        /// </summary>
        public static ResourcesLoader BaseSeriesLoader
        {
            get { return ResourcesLoader.GetSeriesAssetBundleLoader(); }
        }

        #region 声音

        /// <summary>
        /// With no theme loader the base loader answers directly. Otherwise the order is theme,
        /// then series, then base. ContainsSounds checks both the config entry and the cached
        /// asset.
        /// </summary>
        public static AudioClip GetSound(string name)
        {
            if (ThemeResourcesLoader == null)
                return BaseResourcesLoader.GetSound(name);
            if (ThemeResourcesLoader.ContainsSounds(name))
            {
                return ThemeResourcesLoader.GetSound(name);
            }
            else if (BaseSeriesLoader != null && BaseSeriesLoader.ContainsSounds(name))
            {
                return BaseSeriesLoader.GetSound(name);
            }
            else
            {
                return BaseResourcesLoader.GetSound(name);
            }
        }

        #endregion

        #region 动画

        /// <summary>
        /// The fallback order is theme, jackpot, series, base. A non-null list stops the fallback
        /// even when some frames were missing from it. A theme loader must be registered, because
        /// it is asked first without a check.
        /// </summary>
        public static List<Sprite> GetAnimation(string name)
        {
            if (name == null) return null;
            if (animationCache.ContainsKey(name)) return animationCache[name];
            var ret = ThemeResourcesLoader.GetAnimation(name);

            if (BaseJackpotLoader != null && ret == null)
                ret = BaseJackpotLoader.GetAnimation(name);

            if (BaseSeriesLoader != null && ret == null)
                ret = BaseSeriesLoader.GetAnimation(name);

            if (ret == null)
                ret = BaseResourcesLoader.GetAnimation(name);

            animationCache.Add(name, ret);
            return ret;
        }

        public static GameObject GetAnimationSpine(string name)
        {
            if (name == null) return null;
            if (animationSpine.ContainsKey(name)) return animationSpine[name];
            // Spine objects are looked up only in the theme and base loaders.
            var ret = ThemeResourcesLoader.GetSpinAnimation(name);
            if (ret == null)
            {
                ret = BaseResourcesLoader.GetSpinAnimation(name);
            }
            animationSpine.Add(name, ret);

            return ret;
        }

        public static AnimationType GetAnimationType(string name)
        {
            // The theme's answer wins whenever it knows the name. The base loader is consulted
            // only when the theme reports NONE.
            if (ThemeResourcesLoader.GetAnimationType(name) == AnimationType.FRAME) return AnimationType.FRAME;

            if (ThemeResourcesLoader.GetAnimationType(name) == AnimationType.SPINE) return AnimationType.SPINE;

            if (BaseResourcesLoader.GetAnimationType(name) == AnimationType.FRAME) return AnimationType.FRAME;

            if (BaseResourcesLoader.GetAnimationType(name) == AnimationType.SPINE) return AnimationType.SPINE;

            return AnimationType.NONE;
        }

        #endregion

        #region Sprite

        public static Symbol GetSymbol(int itemId)
        {
            return ThemeResourcesLoader.GetSymbol(itemId);
        }

        /// <summary>
        /// The symbol's image path is resolved in the theme loader only, with no base fallback.
        /// </summary>
        public static Sprite GetSymbolSprite(int itemId)
        {
            var symbol = ThemeResourcesLoader.GetSymbol(itemId);
            return ThemeResourcesLoader.GetSprite(symbol.Image);
        }

        /// <summary> 获取Button或者老虎机相关界面背景等UI图片资源 </summary>
        public static Sprite GetSprite(string name)
        {
            // Only the theme and base loaders are asked here, not series or jackpot.
            if (ThemeResourcesLoader.Contains(name))
            {
                return ThemeResourcesLoader.GetSprite(name);
            }
            else
            {
                return BaseResourcesLoader.GetSprite(name);
            }
        }

        #endregion

        #region 全局

        /// <summary> 查找指定名字和类型的资源 </summary>
        public static T Find<T>(string name) where T : class
        {
            // The name is flattened once up front. The order is theme, then series, then base. A
            // miss in all three ends with the base loader's warning and a default result.
            name = name.Replace("/", "__");
            if (ThemeResourcesLoader.Contains(name))
            {
                return ThemeResourcesLoader.Find<T>(name);
            }
            else if (BaseSeriesLoader != null && BaseSeriesLoader.Contains(name))
            {
                return BaseSeriesLoader.Find<T>(name);
            }
            else
            {
                return BaseResourcesLoader.Find<T>(name);
            }
        }


        public static GameObject GetGameObject(string name)
        {
            // A theme miss logs a warning before the base loader is tried.
            var ret = ThemeResourcesLoader.GetGameObject(name);
            if (ret == null)
            {
                ret = BaseResourcesLoader.GetGameObject(name);
            }

            return ret;
        }


        public static void OnExitThemeCleanup(bool clearBase)
        {
            //执行清理
            if (clearBase) ResourcesLoader.ClearAssetBundleLoader(BundleType.slots_base);
            // Theme, jackpot and series loaders are always cleared; the base loader is cleared
            // only when asked. The animation caches are left alone here, which is why Destroy
            // follows this with ClearCache.
            ResourcesLoader.ClearAssetBundleLoader(BundleType.slots_theme);
            ResourcesLoader.ClearAssetBundleLoader(BundleType.slots_basejackpot);
            ResourcesLoader.ClearSeriesAssetBundleLoader();
        }

        public static void ClearCache()
        {
            animationCache.Clear();
            animationSpine.Clear();
        }

        public static void Destroy()
        {
            OnExitThemeCleanup(true);
            ClearCache();
        }

        #endregion
    }
}
