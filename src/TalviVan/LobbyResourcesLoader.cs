/*
 * Names the lobby's asset bundles as static properties. Each read asks ResourcesLoader for that
 * bundle's loader anew and nothing is cached, so a bundle loaded or dropped later shows on the
 * next read.
 */
namespace TalviVan
{
    /// <summary>
    /// The lobby's bundle loaders, as SlotsResourcesLoader gives the slot ones.
    /// </summary>
    public class LobbyResourcesLoader
    {
        public static ResourcesLoader BaseResourcesLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_lobby); }
        }

        public static ResourcesLoader IconLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_icons); }
        }

        public static ResourcesLoader Loading
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_loading); }
        }

        /// <summary>
        /// BaseSoundPlayer reads this and treats a null loader as no sounds yet.
        /// </summary>
        public static ResourcesLoader GameBase
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_gamebase); }
        }

        public static ResourcesLoader Setting
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_setting); }
        }

        public static ResourcesLoader Reward
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_rewards); }
        }

        public static ResourcesLoader DailyBonusLoader
        {
            get { return ResourcesLoader.GetAssetBundleLoader(BundleType.lobby_dailybonus); }
        }
    }
}
