/*
 * Runs the lobby scene's start-up. Awake announces entry, sets scene data and starts lobby music.
 * Start builds the normal or VIP background from the static lobby_scene_type, which persists
 * between scene loads, and then downloads queued themes one at a time. Static asset bundles in
 * IconDic are unloaded when the object is destroyed, and Update opens a leave dialog on the
 * Android back key.
 */
using EvleRio;
using EvviRex;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TalviVan
{
    public class LobbySceneManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the choice survives scene reloads; Start reads it, and InitNormalScene and
        /// InitVipScene write it.
        /// </summary>
        public static string lobby_scene_type = "normal";

        /// <summary>
        /// Bundles shared across instances; ClearIcons unloads them all.
        /// </summary>
        public static Dictionary<string, AssetBundle> IconDic = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Counts Awake calls across every lobby load.
        /// </summary>
        public static int enter_lobby_count = 0;

        GameObject lobby_bg_obj;
        GameObject vip_bg_obj;

        LeaveGamePop leaveGamePop = null;

        private void OnDestroy()
        {
            lobby_bg_obj = null;
            vip_bg_obj = null;
            leaveGamePop = null;
            ClearIcons();
        }

        /// <summary>
        /// Copies the values out before clearing, so the bundles can be unloaded after the
        /// dictionary is empty. Unload(true) also unloads objects already loaded from them. The
        /// dictionary is then replaced with a new empty one, even when it was null.
        /// </summary>
        public static void ClearIcons()
        {
            if (IconDic != null)
            {
                var ieArray = IconDic.Select(i => i.Value).ToArray();
                IconDic.Clear();
                for (int i=0;i < ieArray.Count();i++)
                {
                    ieArray[i].Unload(true);
                    ieArray[i] = null;
                }
            }
            IconDic = new Dictionary<string, AssetBundle>();
        }

        private void Init()
        {
            TalviVan.BaseMusicPlayer.Init(gameObject.AddComponent<AudioSource>());
            TalviVan.BaseMusicPlayer.Instance.PlayLobbyBGM();
        }

        private void Awake()
        {
            EvviRex.MessageHandlers.AddListener("enter_lobby", null);
            enter_lobby_count++;
            MessageSender.getInstance().EnterLobby(null);
            GameConfig.SetCurScene("lobby");
            GameManager.Instance.SetSceneData();
            Init();
            
        }

        private void Start()
        {
            lobby_bg_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_lobby_bg");
            vip_bg_obj = LobbyResourcesLoader.BaseResourcesLoader.GetGameObject("home/prefabs/fab_high_roller");
            if (lobby_scene_type == "normal")
            {
                InitNormalScene();
                Purchase.Instance.InitializedProduct();
            }
            else if (lobby_scene_type == "vip")
            {
                InitVipScene();
            }
            DownLoadTheme();
        }

        /// <summary>
        /// Downloads only the head of LoadingGame.needDownLoadList. OnDownloaded removes it on
        /// success and starts the next, so downloads run one after another. On failure the head
        /// stays queued and the chain stops.
        /// </summary>
        void DownLoadTheme()
        {
            if (LoadingGame.needDownLoadList.Count > 0)
            {
                var theme = LoadingGame.needDownLoadList[0];
                AssetsDownloader downloader = new AssetsDownloader();
                StartCoroutine(downloader.Download(theme, OnDownloaded));
            }
        }

        void OnDownloaded(AssetsDownloader.Result result, UnityWebRequest www)
        {
            if (result == AssetsDownloader.Result.Succeed)
            {
                Debug.Log("Down load succeed!");
                LoadingGame.needDownLoadList.RemoveAt(0);
                if (LoadingGame.needDownLoadList.Count > 0)
                {
                    DownLoadTheme();
                }
            }
            else
            {
                Debug.LogError("Down load failed!");
            }
        }

        public void InitNormalScene()
        {
            // Writes the static type so that a later lobby load picks the same background.
            lobby_scene_type = "normal";
            GameConfig.SetCurScene("normal_lobby");
            var bg_obj = GameObject.Instantiate(lobby_bg_obj, gameObject.transform, false);
        }

        public void InitVipScene()
        {
            lobby_scene_type = "vip";
            GameConfig.SetCurScene("vip_lobby");
            var bg_obj = GameObject.Instantiate(vip_bg_obj, gameObject.transform, false);
        }

        #region 返回键退出退出
        /// <summary>
        /// On Android only, the back key creates or re-shows the shared system canvas, creates the
        /// leave dialog once per manager and then opens it.
        /// </summary>
        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (GameManager.Instance.systemParent == null)
                    {
                        GameManager.Instance.systemParent = GameObject.Instantiate(GameManager.Instance.canvas);
                    }
                    else
                    {
                        GameManager.Instance.systemParent.SetActive(true);
                    }
                    if (leaveGamePop == null)
                    {
                        leaveGamePop = GameObject.Instantiate((Resources.Load("prefabs/fab_Leave_pop") as GameObject), GameManager.Instance.systemParent.transform, false).AddComponent<LeaveGamePop>();
                    }
                    leaveGamePop.Open(true);
                }
            }
        }
        #endregion
    }
}
