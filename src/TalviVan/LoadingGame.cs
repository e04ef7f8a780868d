/*
 * Runs the loading scene. Awake sends the lobby data requests, Start loads the lobby asset bundles
 * one after another, and Update polls both every frame, drawing progress until the lobby can open.
 * Each response reaches its handler by method name through SendMessage, resends its request on
 * code 100020, and on success stores data in shared singletons or statics and sets one readiness
 * flag. IsDataReady combines those flags with GameManager's user flag. A user with no Facebook ID
 * is shown a bind panel first, and a Facebook bind reply may then open the lobby or go back to the
 * start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

using Common;
using EvleRio;
using EvviRex;
using LitJson;
using PritaTra;

namespace TalviVan
{

    //有资源预加载是有画面显示
    public class LoadingGame : MonoBehaviour
    {
        /// <summary>
        /// 加载的是大厅的资源
        /// </summary>
        public GameObject process;

        /// <summary>
        /// 商店列表
        /// </summary>
        public static List<Goods> shop_list;

        //==================标志量==================

        private long FaceBookReward = 0;
        /// <summary>
        /// The initializer runs when the component is created, before Awake, so both the reported
        /// loading time and the 25-second log threshold count from that moment.
        /// </summary>
        private double startLoadingTime = TimeUtils.GetCurrentSeconds();

        private AssetsDownloader loader1 = new AssetsDownloader();

        /// <summary>
        /// Set in the same frame that the lobby transition starts, so LoadingTime, the user event
        /// and the Facebook check each happen at most once.
        /// </summary>
        private bool isEnterLobby = false;
        private bool isPurchaseInitialized = false;

        /// <summary>
        /// 是否拿到theme列表
        /// </summary>
        private bool isThemeListReady = false;

        /// <summary>
        /// 是否拿到商店列表
        /// </summary>
        private bool isShopListReady = false;

        /// <summary>
        /// 是否拿到promotion数据
        /// </summary>
        private bool isPromotionReady = false;

        private bool isPigBankReady = false;

        private bool isGameConfig = false;
        /// <summary>
        /// Set only by Start, after the last of the five bundle loads has finished.
        /// </summary>
        private bool isResReady = false;

        /// <summary>
        /// Starts at 0, so the first timeout log appears as soon as 25 seconds have passed; after
        /// that, logs come at most every 10 seconds.
        /// </summary>
        private double lastLogTime = 0;

        private UserEvent game_Event;

        private void Awake()
        {
            GameConfig.SetCurScene("loading_game");
            game_Event = new UserEvent("loading");
            GameManager.Instance.SetSceneData();
            gameObject.AddComponent<InitializedSDK>();
            Debug.Log("发送消息时的网络状态：" + TcpClient.Instance.GetNetworkStatus());
            // Each callback gets its handler's name from a MessageCallback delegate and calls it
            // with SendMessage. The six requests go out together and may be answered in any order.
            MessageSender.getInstance().ThemeList(delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(ThemeListResponse).Method.Name, message);
            });

            // Profile gets no callback here; the user part of IsDataReady comes from
            // GameManager.Instance.isUserReady instead.
            MessageSender.getInstance().Profile();

            MessageSender.getInstance().ShopList(delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(ShopListResponse).Method.Name, message);
            });
            MessageSender.getInstance().Prometion(delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(PromotionResponse).Method.Name, message);
            });
            MessageSender.getInstance().PigBank(delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(LobbyPigBankResponse).Method.Name, message);
            });

            MessageSender.getInstance().GameConfigMessage(delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(GameConfigResponse).Method.Name, message);
            });

            //绑定facebook
            MessageHandlers.AddListener("facebook_bind", delegate (ReceiveMessage message)
            {
                SendMessage(new MessageCallback(FaceBookloadingResponse).Method.Name, message);
            });
            MessageHandlers.AddListener("bind_fcm", null);
            // Sends nothing when the platform returns a null or empty FCM token.
            SendFCM();

            MessageHandlers.AddListener("loading_time", null);
        }

        private void SendFCM()
        {
            string FCMToken = PlatformHelper.GetPlatformHelper().GetFCMToken();

            if (!string.IsNullOrEmpty(FCMToken))
            {
                MessageSender.getInstance().FCM(FCMToken);
            }
        }


        private IEnumerator Start()
        {
            LobbySceneManager.ClearIcons();
            // Each yield waits for the previous LoadAll to finish, so the bundles load in order
            // and isResReady marks the end of the last one.
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_setting, false));
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_lobby, false));
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_icons, false));
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_loading, false));
            yield return StartCoroutine(ResourcesLoader.LoadAll(BundleType.lobby_gamebase, false));
            isResReady = true;
        }

        /// <summary>
        /// brief check loading status.for all plattforms
        /// finally enter lobby
        /// </summary>
        private void Update()
        {
            if(isEnterLobby)
            {
                return;
            }
            
            // Errors while drawing the bar, for example a missing GameProcess, are logged and
            // dropped, so the readiness checks below still run every frame.
            try
            {
                var percentage = GetPercentage();
                // The fill shrinks as loading goes on: at 0.25 the bar is 0.75 full and the text
                // reads "25%".
                process.GetComponent<GameProcess>().process_Bar.fillAmount = 1 - percentage;
                process.GetComponent<GameProcess>().process_Text.text = (int)(percentage * 100) + "%";
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }

            // Both flags turn on in the first frame in which the data is ready. isMD5DownLoad also
            // lifts the 95% cap in GetPercentage.
            if (IsDataReady() && !isMD5StartDownLoad)
            {
                isMD5StartDownLoad = true;
                isMD5DownLoad = true;
            }

            // Needs the bundles, all six data flags and isMD5DownLoad. Whichever arrives last
            // triggers the transition on the next frame.
            if (isResReady && IsDataReady() && isMD5DownLoad)
            {
                var usedTime = (float)(TimeUtils.GetCurrentSeconds() - startLoadingTime);
                MessageSender.getInstance().LoadingTime("LoadingGame", usedTime);
                isEnterLobby = true;

                if (game_Event != null)
                {
                    UserEventHandler.Instance.Send(game_Event);
                }

                // Without a Facebook ID, the bind panel is shown and Update returns. The lobby
                // then opens from the panel's play button or from FaceBookloadingResponse. If
                // building the panel throws, the lobby opens at once.
                if (string.IsNullOrEmpty(UserData.faceBook.GetID()))
                {
                    try
                    {
                        LoginFaceBook();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                        EnterLobby();
                    }
                    return;
                }
                else
                {
                    EnterLobby();
                }
            }

            //dubug打印 time_out
            if (TimeUtils.GetCurrentSeconds() - startLoadingTime > 25 && TimeUtils.GetCurrentSeconds() - lastLogTime > 10)
            {
                Debug.LogError(string.Format("Loading Timeout, using time: {0}, \nResource Loading Percentage: {1}, \nNetwork Status: {2}\nIs Data Ready: {3}\nisThemeListReady:{4}\nGameManager.Instance.isUserReady:{5}\nisPromotionReady:{6}\nisShopListReady:{7}\nisGameConfig:{8}\nisPigBankReady:{9}", TimeUtils.GetCurrentSeconds() - startLoadingTime, GetPercentage(), TcpClient.Instance.GetNetworkStatus(), IsDataReady(), isThemeListReady, GameManager.Instance.isUserReady, isPromotionReady, isShopListReady, isGameConfig, isPigBankReady));

                lastLogTime = TimeUtils.GetCurrentSeconds();
            }
        }

        private void EnterLobby()
        {
            SceneManager.LoadScene("lobby");
        }

        /// <summary>
        /// A response that fails with a code other than 0 or 100020 leaves its flag false, so this
        /// stays false and the scene stays on loading.
        /// </summary>
        private bool IsDataReady()
        {
            return isThemeListReady
                && GameManager.Instance.isUserReady
                && isPromotionReady
                && isShopListReady
                && isGameConfig
                && isPigBankReady;
        }

        /// <summary>
        /// The weights add up to 1.0, and a null loader adds 0. For example, Setting at 1.0 and
        /// BaseResourcesLoader at 0.5 with the rest null gives 0.05 + 0.3 = 0.35.
        /// </summary>
        private float GetPercentage()
        {
            float percentage = 0f;
            if (LobbyResourcesLoader.Setting != null)
            {
                percentage += LobbyResourcesLoader.Setting.GetPercentage() * 0.05f;
            }
            if (LobbyResourcesLoader.BaseResourcesLoader != null)
            {
                percentage += LobbyResourcesLoader.BaseResourcesLoader.GetPercentage() * 0.6f;
            }
            if (LobbyResourcesLoader.Loading != null)
            {
                percentage += LobbyResourcesLoader.Loading.GetPercentage() * 0.05f;
            }
            if (LobbyResourcesLoader.IconLoader != null)
            {
                percentage += LobbyResourcesLoader.IconLoader.GetPercentage() * 0.25f;
            }
            if (LobbyResourcesLoader.GameBase != null)
            {
                percentage += LobbyResourcesLoader.GameBase.GetPercentage() * 0.05f;
            }
            if (IsDataReady() && isMD5DownLoad)
            {

            }
            else
            {
                // Keeps the display at 95% at most until the data is in. With every loader at 1.0
                // but game config still missing, the result is 0.95.
                percentage = (percentage > 0.95f) ? 0.95f : percentage;
            }

            return percentage;
         }

        private bool isMD5DownLoad;
        private bool isMD5StartDownLoad;
        
        
        /// <summary>
        /// Code 100020 resends the request with this same handler, which repeats for as long as
        /// timeouts keep coming. Any other non-zero code is logged, and isThemeListReady stays
        /// false.
        /// </summary>
        private void ThemeListResponse(ReceiveMessage message)
        {
            if (message.Code == 100020)
            {
                Debug.LogError("theme list message time out!" + message);
                MessageSender.getInstance().ThemeList(delegate (ReceiveMessage receiveMessage)
                {
                    SendMessage(new MessageCallback(ThemeListResponse).Method.Name, receiveMessage);
                });
                return;
            }

            if (message.Code != 0)
            {
                Debug.LogError("theme list message error!" + message);
                return;
            }

            // 获取theme列表
            if (JsonUtil.Contains(message.Data, "normal_theme_list"))
            {
                ThemeManager.GetInstance().SetNormalList(MessageBuilder.BuildThemeIconList(message.Data["normal_theme_list"]));
            }

            // 获取vip_theme列表
            if (JsonUtil.Contains(message.Data, "vip_theme_list"))
            {
                ThemeManager.GetInstance().SetVipList(MessageBuilder.BuildThemeIconList(message.Data["vip_theme_list"]));
            }

            // 分组
            ThemeManager.GetInstance().SetGroupingNormalList(Grouping(ThemeManager.GetInstance().GetNormalIconThemeList()));
            ThemeManager.GetInstance().SetGroupingVipList(Grouping(ThemeManager.GetInstance().GetVipIconThemeList()));

            isThemeListReady = true;
        }

        public static List<Theme> needDownLoadList = new List<Theme>();

        /// <summary>
        /// Builds one ThemeGroup per display slot and stores the slot's starting index i in it.
        /// BeyondOasis absorbs LionDance into one LIGHTNING_LINK group when ThemeManager has both.
        /// Small icons are paired two at a time. Middle and big icons each get their own group. An
        /// IconType matching none of the cases yields an empty MIDDLE group.
        /// </summary>
        private List<ThemeGroup> Grouping(List<Theme> themeList)
        {
            List<ThemeGroup> groupingList = new List<ThemeGroup>();
            int smallCount = 0;
            //未分段
            for (int i = 0; i < themeList.Count; i++)
            {
                List<Theme> groupList = new List<Theme>();
                ThemeGroupType groupType = ThemeGroupType.MIDDLE;

                Theme tempThemeIcon = themeList[i];
                if (tempThemeIcon.GetThemeNameNotVIP() == "BeyondOasis")
                {
                    // The lookup asks ThemeManager by name, not this list, so the pairing depends
                    // on what ThemeManager holds.
                    if (ThemeManager.GetInstance().GetThemeByName("LionDance") != null)
                    {
                        groupType = ThemeGroupType.LIGHTNING_LINK;
                        groupList.Add(tempThemeIcon);
                        groupList.Add(ThemeManager.GetInstance().GetThemeByName("LionDance"));
                    }
                    else
                    {
                        groupType = ThemeGroupType.MIDDLE;
                        groupList.Add(tempThemeIcon);
                    }
                }
                else if (tempThemeIcon.GetThemeNameNotVIP() == "LionDance")
                {
                    if (ThemeManager.GetInstance().GetThemeByName("BeyondOasis") != null)
                    {
                        // LionDance is left out here because it has already been placed in
                        // BeyondOasis's group.
                        continue;
                    }
                    else
                    {
                        groupType = ThemeGroupType.MIDDLE;
                        groupList.Add(tempThemeIcon);
                    }
                }
                else if (tempThemeIcon.IconType == "small")
                {
                    smallCount++;
                    // Odd-numbered small icons start a group holding themselves and whatever entry
                    // comes next in the list; even-numbered ones are skipped. For four small
                    // themes at 0–3: i=0 gives group [0,1], i=1 is skipped, i=2 gives group [2,3],
                    // and i=3 is skipped.
                    if (smallCount % 2 == 1)
                    {
                        groupList.Add(tempThemeIcon);
                        // A small icon that is last in the list forms a SMALL group on its own.
                        if (i + 1 < themeList.Count)
                        {
                            groupList.Add(themeList[i + 1]);
                        }
                    }
                    else
                    {
                        continue;
                    }
                    groupType = ThemeGroupType.SMALL;
                }
                else if (tempThemeIcon.IconType == "middle")
                {
                    groupType = ThemeGroupType.MIDDLE;
                    groupList.Add(tempThemeIcon);
                }
                else if (tempThemeIcon.IconType == "big")
                {
                    groupType = ThemeGroupType.BIG;
                    groupList.Add(tempThemeIcon);
                }

                groupingList.Add(new ThemeGroup(i, groupList, groupType));
            }
            return groupingList;
        }

        private void ShopListResponse(ReceiveMessage message)
        {
            if (message.Code == 100020)
            {
                Debug.LogError("game message Time Out!" + message);
                MessageSender.getInstance().ShopList(delegate (ReceiveMessage receiveMessage)
                {
                    SendMessage(new MessageCallback(ShopListResponse).Method.Name, receiveMessage);
                });
                return;
            }

            if (message.Code != 0)
            {
                Debug.LogError("shop message error!");
                return;
            }

            Debug.Log("shop message：" + message.ToString());

            if (JsonUtil.Contains(message.Data, "shop_items"))
            {
                // shop_list is replaced only when shop_items is present, yet isShopListReady is
                // set in either case.
                shop_list = MessageBuilder.BuildShopItemList(message.Data["shop_items"]);
            }

            isShopListReady = true;
        }

        private void LobbyPigBankResponse(ReceiveMessage message)
        {
            if (message.Code == 100020)
            {
                Debug.LogError("game message Time Out!" + message);
                MessageSender.getInstance().PigBank(delegate (ReceiveMessage receivemMessage)
                {
                    SendMessage(new MessageCallback(LobbyPigBankResponse).Method.Name, receivemMessage);
                });
                return;
            }

            if (message.Code != 0)
            {
                Debug.LogError("pigbank message error!");
                return;
            }

            // The whole message is passed on; PigBank parses it itself.
            PigBank.GetInstance().UpdatePigBank(message);
            isPigBankReady = true;
        }

        private void PromotionResponse(ReceiveMessage message)
        {
            if (message.Code == 100020)
            {
                Debug.LogError("game message Time Out!" + message);
                MessageSender.getInstance().Prometion(delegate (ReceiveMessage receivemMessage)
                {
                    SendMessage(new MessageCallback(PromotionResponse).Method.Name, receivemMessage);
                });
                return;
            }

            if (message.Code != 0)
            {
                Debug.LogError("promotion message error!" + message);
                return;
            }

            Debug.Log("promotion message：" + message.ToString());

            PromotionData.GetInstance().UpdatePromotionData(message.Data);
            isPromotionReady = true;
        }

        void GameConfigResponse(ReceiveMessage message)
        {
            Debug.Log("收到gameconfig消息");

            if (message.Code == 100020)
            {
                Debug.LogError("game message Time Out!" + message);
                MessageSender.getInstance().GameConfigMessage(delegate (ReceiveMessage receiveMessage)
                {
                    SendMessage(new MessageCallback(GameConfigResponse).Method.Name, receiveMessage);
                });
                return;
            }

            if (message.Code != 0)
            {
                Debug.LogError("game message error!" + message);
                return;
            }

            Debug.Log("gameconfig message：" + message.ToString());

            var data = message.Data;
            // Receives the whole message; the values below are read from message.Data.
            UserData.wheelData.UpdateDailyBonusConfig(message);

            //update UserData.gameConf
            UserData.gameConf = new GameConf(message.Data);

            var exceptionData = JsonUtil.GetJsonData(data, "exception_handle");
            StackTraceConfine.BuildStackTraceConfine(exceptionData);

            // 解析facebook的接口信息
            FaceBookReward = JsonUtil.GetLong(JsonUtil.GetJsonData(data, "facebook"), "bindrewards", 0);

            // 解析vip的jackpot信息
            JsonData VIP_data = JsonUtil.GetJsonData(data, "vipjackpot");
            InitVipJackpot(VIP_data);

            UpdateInfo.GetInstance().BuildShowCoins(JsonUtil.GetLong(data, "update_app_coins"));
            // Uses defaults of 25 and 2 when the keys are missing.
            Constants.SetTimeOut(JsonUtil.GetInt(data, "spin_time_out", 25));
            Constants.SetSlowTime(JsonUtil.GetInt(data, "slow_message_time", 2));

            isGameConfig = true;
        }

        private void InitVipJackpot(JsonData VIP_data)
        {
            var mini = JsonUtil.TransformJArrayToLongArray(JsonUtil.GetJsonData(VIP_data, "mini"));
            var major = JsonUtil.TransformJArrayToLongArray(JsonUtil.GetJsonData(VIP_data, "major"));
            var grand = JsonUtil.TransformJArrayToLongArray(JsonUtil.GetJsonData(VIP_data, "grand"));

            // Each of mini, major and grand must be an array of exactly two values. Their [0] and
            // [1] entries are passed in that order, and any other shape leaves the jackpot data as
            // it was.
            if (mini.Length == 2 && major.Length == 2 && grand.Length == 2)
            {
                VipRoomJackpotData.GetVipRoomJackpot().RefreshJackpotData(mini[0], mini[1], major[0], major[1], grand[0], grand[1]);
                VipRoomJackpotData.GetVipRoomJackpot().SetStartTime();
            }
            else
            {
                Debug.LogError("VIP jackpot message error !");
            }
        }

        /// <summary>
        /// Every path except a user-ID mismatch ends in EnterLobby. That includes a timeout, after
        /// the bind request has been resent, and any other error code.
        /// </summary>
        private void FaceBookloadingResponse(ReceiveMessage message)
        {
            LoadingImage.Instance.Close();
            //超时重新发送
            if (message.Code == 100020)
            {
                // Resends with the locally stored Facebook ID and name, then still falls through
                // to EnterLobby.
                MessageSender.getInstance().FaceBook(FaceBookData.GetLocalFBID(), FaceBookData.GetLocalFBName());
            }
            else if (message.Code != 0)
            {
                Debug.LogError("FaceBook消息出错！");
            }
            else if (UserData.user.GetUserID() == JsonUtil.GetInt(message.Data, "user_id"))
            {
                UserData.faceBook.SetFaceBookID(FaceBookData.GetLocalFBID());
                UserData.faceBook.SetFaceBookName(FaceBookData.GetLocalFBName());

                long reward = JsonUtil.GetLong(message.Data, "facebook_reward");
                Debug.Log("________________________________________facebook_reward:" + reward);
                if (reward != 0)
                {
                    // The reward is saved as a string in PlayerPrefs and only when non-zero, so a
                    // reward of 0 leaves an earlier stored value in place.
                    PlayerPrefs.SetString("facebook_reward", reward.ToString());
                }
            }
            else
            {
                // On a mismatch, GameManager is destroyed and the start scene reloads; the return
                // skips EnterLobby.
                Destroy(GameManager.Instance.gameObject);
                SceneManager.LoadScene("start");
                return;
            }

            EnterLobby();
        }



        private void LoginFaceBook()
        {
            // Hides the progress bar and shows the facebook panel. A missing child object throws,
            // and the catch in Update then opens the lobby.
            Transform process_bg = TranformHelper.FindTransformWithName(this.transform, "Process_bg");
            process_bg.gameObject.SetActive(false);

            GameObject facebook_pnl = TranformHelper.FindTransformWithName(this.transform, "facebook").gameObject;
            facebook_pnl.gameObject.SetActive(true);

            Text facebook_coins = TranformHelper.FindTransformWithName(facebook_pnl.transform, "facebook_coins").GetComponent<Text>();
            // "{0:0,0}" adds group separators, so 1500000 shows as "1,500,000".
            facebook_coins.text = string.Format("{0:0,0}", FaceBookReward);
            Button facebookBtn = TranformHelper.FindTransformWithName(facebook_pnl.transform, "facebookBtn").GetComponent<Button>();
            Button play_button = TranformHelper.FindTransformWithName(facebook_pnl.transform, "playGameBtn").GetComponent<Button>();

            // Play opens the lobby without binding Facebook.
            play_button.onClick.AddListener(delegate ()
            {
                EnterLobby();
                BaseSoundPlayer.Instance.PlayButtonClick();
            });

            facebookBtn.gameObject.AddComponent<FBLoginScript>();
        }

        private void FireBaseResponse(ReceiveMessage message)
        {
            Debug.Log("firebase token send succeed");
        }
    }
}
