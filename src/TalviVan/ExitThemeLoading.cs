/*
 * Runs the loading screen shown when leaving a slot theme. Awake records scene data, increments
 * the lobby login counter, stores a low-coins flag and requests the profile. Start frees slot
 * resources while the lobby and icon bundles load. Update drives the progress bar and loads the
 * lobby scene once both bundles have finished and the user flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EvviRex;
using CalneTia;
using PritaTra;
using EvleRio;

namespace TalviVan
{
    /// <summary>
    /// 退出老虎机场景，返回主页。
    /// </summary>
    public class ExitThemeLoading : MonoBehaviour
    {
        /// <summary>
        ///  进度条
        /// </summary>
        public GameObject process;

        private UserEvent exit_Event;

        /// <summary>
        /// Captured at construction; Update reports the seconds elapsed since then under
        /// "ExitThemeLoading".
        /// </summary>
        private double startLoadingTime = TimeUtils.GetCurrentSeconds();
        /// <summary>
        /// 初始化主题配置 & 解析资源
        /// </summary>
        void Awake()
        {
            GameConfig.SetCurScene("exit_" + LobbySceneManager.lobby_scene_type + "_" + Theme.CurrentThemeName);
            GameManager.Instance.SetSceneData();
            exit_Event = new UserEvent("loading");
            GameManager.login_lobby++;

            // The flag is 1 when coins are at most five times the session's total bets: with bets
            // of 100, coins of 500 give 1 and coins of 501 give 0.
            if (UserData.user.GetCoins() <= ThemeSession.Instance.TotalBets * 5)
            {
                PlayerPrefs.SetInt("coins_little_totalbets", 1);
            }
            else
            {
                PlayerPrefs.SetInt("coins_little_totalbets", 0);
            }

            MessageSender.getInstance().Profile();
        }

        void Start()
        {
            System.GC.Collect();
            // Both bundle loads run in the background while ClearResources releases the slot
            // prefabs and caches.
            StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_lobby));
            StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_icons));
            ClearResources();
        }

        // Update is called once per frame
        void Update()
        {

            process.GetComponent<GameProcess>().process_Bar.fillAmount = 1 - GetPercentage();

            // Checked every frame; the switch needs both lobby loaders finished and GameManager's
            // user flag true.
            if (LobbyResourcesLoader.BaseResourcesLoader.IsFinished() && LobbyResourcesLoader.IconLoader.IsFinished() && GameManager.Instance.isUserReady)
            {

                float time = (float)(TimeUtils.GetCurrentSeconds() - startLoadingTime);
                MessageSender.getInstance().LoadingTime("ExitThemeLoading", time);

                if (exit_Event != null)
                {
                    UserEventHandler.Instance.Send(exit_Event);
                }
                SceneManager.LoadScene("lobby");
            }
        }

        private float GetPercentage()
        {
            float percentage = 0f;
            // Base bundle progress dominates and icons count only 0.0001, so base at 1 and icons
            // at 0 give 0.9999 and a nearly empty bar.
            percentage += LobbyResourcesLoader.BaseResourcesLoader.GetPercentage() * 0.9999f;
            percentage += LobbyResourcesLoader.IconLoader.GetPercentage() * 0.0001f;

            return percentage;
        }

        private void ClearResources()
        {
            //清除主题预制体资源（背景和轮盘资源由SlotManager负责清理）
            //Global
            SlotsPrefabs.Clear();
            //Others
            SlotsResourcesLoader.OnExitThemeCleanup(false);
            //系统清理内存
            SlotsResourcesLoader.ClearCache();
            Resources.UnloadUnusedAssets();
            Debug.Log("-------------------------清空资源-----------------------");
        }

    }
}
