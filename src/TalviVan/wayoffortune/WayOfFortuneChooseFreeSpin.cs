/*
 * Runs a three-button choice panel: bonus-prize cash-out, normal free spins or super free spins.
 * Each button greys out the other two, then either sends a select_free_spins request through
 * TcpClient or switches straight to the free scene. The chosen type and the super spin count are
 * kept in PlayerPrefs, which IsSuperFreeSpin and GetSuperFreeSpinCount read back. OnChooseFreeSpin
 * handles the server reply. A totalwins field credits the prize and shows a bonus panel; otherwise
 * the reply's free spin replaces the session's one and the free scene starts.
 */
using LitJson;
using EvleRio;
using EvviRex;
using TalviVan.goldenrhino;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneChooseFreeSpin : TriggerFreeSpin
    {
        
        /// <summary>
        /// The buttons are static, so they refer to the panel whose Init ran last, and UpdateUI and
        /// every click handler read them.
        /// </summary>
        public static Button btn_bonusPrize;
        
        public static Button btn_freeSpinCount;
        
        public static Button btn_superFreeSpin;
        
        /// <summary>
        /// When true, UpdateUI shows totals based on FreeSpinCount and a quarter-count super
        /// option, and the super button sends a request instead of just closing. Set it through
        /// IsFrist before Start runs Init, or call UpdateUI again afterwards.
        /// </summary>
        public bool isFrist = false;

        /// <summary>
        /// The last prize credited by OnChooseFreeSpin; being static, it keeps that value after the
        /// panel is destroyed.
        /// </summary>
        public static long totalwins;

        WayOfFortuneFreeUILogicController freeUIController;

        Transform playPlane;

        /// <summary>
        /// Start calls SetDestory(true) on the free UI controller and hides the play plane. The
        /// normal and super handlers call SetDestory(false) and show the plane again; on the prize
        /// path, OnChooseFreeSpin shows the plane again.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            freeUIController = GameObject.Find("BackGround").GetComponent<WayOfFortuneFreeUILogicController>();
            if (freeUIController != null)
            {
                freeUIController.SetDestory(true);
            }
            playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "playPlane");
            if (playPlane != null)
            {
                playPlane.gameObject.SetActive(false);
            }
            Init();
        }

        protected override void Init()
        {
            btn_bonusPrize = TranformHelper.FindTransformWithName(transform, "Button_1").GetComponent<Button>();
            btn_freeSpinCount = TranformHelper.FindTransformWithName(transform, "Button_2").GetComponent<Button>();
            btn_superFreeSpin = TranformHelper.FindTransformWithName(transform, "Button_3").GetComponent<Button>();

            if (btn_bonusPrize != null)
            {
                btn_bonusPrize.onClick.AddListener(delegate ()
                {
                    ShowBonusPrizePanelClick();
                });
            }
            if (btn_freeSpinCount != null)
            {
                btn_freeSpinCount.onClick.AddListener(delegate ()
                {
                    EnterNormalFreeSceneClick();
                });
            }
            if (btn_superFreeSpin != null)
            {
                btn_superFreeSpin.onClick.AddListener(delegate ()
                {
                    SendSuperFreeSpinCountClick();
                });
            }
            // UpdateUI runs after the wiring and reads all three buttons.
            UpdateUI();
        }

        /// <summary>
        /// The chosen button is switched off through enabled, while the other two use interactable
        /// = false and have their texts greyed to (135, 135, 135); each handler follows this
        /// pattern.
        /// </summary>
        private void ShowBonusPrizePanelClick()
        {
            btn_bonusPrize.enabled = false;
            btn_freeSpinCount.interactable = false;
            btn_superFreeSpin.interactable = false;

            var texts = btn_freeSpinCount.gameObject.GetComponentsInChildren<Text>();
            foreach(var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
            texts = btn_superFreeSpin.gameObject.GetComponentsInChildren<Text>();
            foreach (var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
            // Asks the server to settle all remaining spins as a prize; the panel is not destroyed
            // here but in OnChooseFreeSpin once totalwins arrives.
            ChooseGameType(ThemeSession.Instance.ThemeName, ThemeSession.Instance.FreeSpinLeft(), "settlement");
        }

        /// <summary>
        /// Enters normal free spins with no server request. The type and the super count are both
        /// stored as 0, so a later UpdateUI with isFrist false shows the normal button rather than
        /// the super one.
        /// </summary>
        private void EnterNormalFreeSceneClick()
        {
            btn_bonusPrize.interactable = false;
            btn_freeSpinCount.enabled = false;
            btn_superFreeSpin.interactable = false;
            var texts = btn_bonusPrize.gameObject.GetComponentsInChildren<Text>();
            foreach (var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
            texts = btn_superFreeSpin.gameObject.GetComponentsInChildren<Text>();
            foreach (var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
            SetFreeSpinType(false);
            SetSuperFreeSpinCount(0);
            UILogicController.Instance.SwitchFreeScene();
            freeUIController = GameObject.Find("BackGround").GetComponent<WayOfFortuneFreeUILogicController>();
            if (freeUIController != null)
            {
                freeUIController.SetDestory(false);
                freeUIController.ShowFeature(false);
            }
           
            // featureBtn is searched for under the base panel's parent, the same level the bonus
            // prize prefab is added to.
            Transform featureBtn = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "featureBtn");
            if (featureBtn != null)
            {
                featureBtn.GetComponent<Button>().interactable = true;
            }
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            if (playPlane != null)
            {
                playPlane.gameObject.SetActive(true);
            }
            OnDestroyTrigger();
        }

        /// <summary>
        /// On a first choice, this requests super free spins worth a quarter of the remaining
        /// count; e.g. 10 spins left gives 10 / 4 = 2 by integer division, stored as type 1 with
        /// count 2. Otherwise the panel only closes.
        /// </summary>
        private void SendSuperFreeSpinCountClick()
        {
            btn_bonusPrize.interactable = false;
            btn_freeSpinCount.interactable = false;
            btn_superFreeSpin.enabled = false;
            var texts = btn_bonusPrize.gameObject.GetComponentsInChildren<Text>();
            foreach (var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
            texts = btn_freeSpinCount.gameObject.GetComponentsInChildren<Text>();
            foreach (var item in texts)
            {
                item.color = new Color32(135, 135, 135, 255);
            }
           
            freeUIController = GameObject.Find("BackGround").GetComponent<WayOfFortuneFreeUILogicController>();
            if (freeUIController != null)
            {
                freeUIController.SetDestory(false);
                freeUIController.ShowFeature(false);
            }
            Transform featureBtn = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "featureBtn");
            if (featureBtn != null)
            {
                featureBtn.GetComponent<Button>().interactable = true;
            }
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            if (playPlane != null)
            {
                playPlane.gameObject.SetActive(true);
            }
            // This branch does not call OnDestroyTrigger; OnChooseFreeSpin calls it for either
            // kind of reply.
            if (isFrist)
            {
                int freeSpinCount = ThemeSession.Instance.FreeSpinLeft() / 4;
                ChooseGameType(ThemeSession.Instance.ThemeName, freeSpinCount, "super_free_spin");
                SetFreeSpinType(true);
                SetSuperFreeSpinCount(freeSpinCount);
                UILogicController.Instance.SwitchFreeScene();
                SlotsSoundPlayer.Instance.Play("choose_free");
            }
            else
            {
                OnDestroyTrigger();
            }
        }

        private void SetSuperFreeSpinCount(int value)
        {
            PlayerPrefs.SetInt("WayOfFortuneSuperFreeSpinCount", value);
        }

        /// <summary>
        /// When the key has never been written, this returns the session's FreeSpinLeft, so a first
        /// read can be nonzero.
        /// </summary>
        public int GetSuperFreeSpinCount()
        {
            return PlayerPrefs.GetInt("WayOfFortuneSuperFreeSpinCount",ThemeSession.Instance.FreeSpinLeft());
        }

        /// <summary>
        /// Sends slots_feature_game with a null callback, so no reply is handled here;
        /// OnChooseFreeSpin reads the reply fields totalwins, free_spin_id and free_spin_count.
        /// </summary>
        private void ChooseGameType(string themeName, int free_spin_count, string gameType)
        {
            JsonData param = new JsonData();
            param["theme_name"] = themeName;
            param["feature_game"] = "select_free_spins";
            param["free_spin_count"] = free_spin_count;
            param["game_type"] = gameType; //超级免费游戏类型:super_free_spin
            TcpClient.Instance.SocketSend("slots_feature_game", param, null);
        }

        /// <summary>
        /// Only a stored 1 counts as super; 0, any other value or a missing key gives false.
        /// </summary>
        public bool IsSuperFreeSpin()
        {
            int isFreeSpinType = PlayerPrefs.GetInt("WayOfFortune_freespin_type", 0); // 0：普通免费spin；1：超级免费spin
            return isFreeSpinType == 1 ? true : false;
        }

        private void SetFreeSpinType(bool isfree)
        {
            int value = isfree ? 1 : 0;
            PlayerPrefs.SetInt("WayOfFortune_freespin_type", value);
        }

        public void IsFrist(bool frist)
        {
            isFrist = frist;
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        public void UpdateUI()
        {
            //最大奖金
            Text boundPrizeMaxText = TranformHelper.FindTransformWithName(btn_bonusPrize.transform, "max").GetComponent<Text>();
            // Prize bounds scale by TotalBets / 40 with integer division: with TotalBets 100 and 8
            // spins, max = 250 × 2 × 8 = 4000 and min = 5 × 2 × 8 = 80, shown with thousands
            // separators. On the first choice, FreeSpinCount replaces FreeSpinLeft.
            long maxCoin = 250 * (ThemeSession.Instance.TotalBets / 40) * ThemeSession.Instance.FreeSpinLeft();
            if (isFrist)
            {
                maxCoin = 250 * (ThemeSession.Instance.TotalBets / 40) * ThemeSession.Instance.FreeSpinCount();
            }
            boundPrizeMaxText.text = string.Format("{0:0,0}", maxCoin);

            //最小奖金
            Text boundPrizeMinText = TranformHelper.FindTransformWithName(btn_bonusPrize.transform, "min").GetComponent<Text>();
            long minCoin = 5 * (ThemeSession.Instance.TotalBets / 40) * ThemeSession.Instance.FreeSpinLeft();
            if (isFrist)
            {
                minCoin = 5 * (ThemeSession.Instance.TotalBets / 40) * ThemeSession.Instance.FreeSpinCount();
            }
            boundPrizeMinText.text = string.Format("{0:0,0}", minCoin);

            //免费游戏场数
            Text freeSpinCountText = TranformHelper.FindTransformWithName(btn_freeSpinCount.transform, "freespinCount").GetComponent<Text>();
            // With no spins left the count label is blank, unless isFrist is true, in which case
            // FreeSpinCount is written over it.
            if (ThemeSession.Instance.FreeSpinLeft() == 0)
            {
                freeSpinCountText.text = string.Empty;
            }
            else
            {
                freeSpinCountText.text = ThemeSession.Instance.FreeSpinLeft().ToString();
            }
            if (isFrist)
            {
                freeSpinCountText.text = ThemeSession.Instance.FreeSpinCount().ToString();
            }

            //超级免费场数
            Text superCountText = TranformHelper.FindTransformWithName(btn_superFreeSpin.transform, "superCount").GetComponent<Text>();
            // The first choice shows a quarter of FreeSpinLeft, the same count
            // SendSuperFreeSpinCountClick requests; otherwise the full FreeSpinLeft is shown.
            if (isFrist)
            {
                int count = ThemeSession.Instance.FreeSpinLeft() / 4;
                superCountText.text = count.ToString();
            }
            else
            {
                superCountText.text = ThemeSession.Instance.FreeSpinLeft().ToString();
            }


            // After the first choice only one of the normal and super buttons is visible, picked
            // by the stored super count; on the first choice their active states are left as they
            // are.
            if (!isFrist)
            {
                if (GetSuperFreeSpinCount() > 0)
                {
                    btn_superFreeSpin.gameObject.SetActive(true);
                    btn_freeSpinCount.gameObject.SetActive(false);
                }
                else
                {
                    btn_superFreeSpin.gameObject.SetActive(false);
                    btn_freeSpinCount.gameObject.SetActive(true);
                }
            }
             
        }

        /// <summary>
        /// Two reply shapes are handled: one with totalwins for the bonus prize, and one carrying a
        /// new free spin.
        /// </summary>
        public override void OnChooseFreeSpin(ReceiveMessage message)
        {
            if (JsonUtil.Contains(message.Data,"totalwins"))
            {
                if (playPlane != null)
                {
                    playPlane.gameObject.SetActive(true);
                }
                // The prize is added to both the session's bonus coins and the user's coins, and
                // the labels then show the session's TotalWins.
                totalwins = (long)message.Data["totalwins"];
                

                ThemeSession.Instance.AddBonusCoins(WayOfFortuneChooseFreeSpin.totalwins);
                
                UserData.user.AddCoins(WayOfFortuneChooseFreeSpin.totalwins);
                //赢得图标状态刷新
                if(WayOfFortuneFreeUILogicController.boundPrizeWons != null)
                {
                    WayOfFortuneFreeUILogicController.boundPrizeWons.text = ThemeSession.Instance.TotalWins.ToString();
                }
                
                if (BottomBarUIController.Instance.total_win_coins != null)
                {
                    BottomBarUIController.Instance.total_win_coins.SetLabelCoins(ThemeSession.Instance.TotalWins);
                }
               
                GameObject boundPrizeObj = GameObject.Instantiate(
         SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/bonus_prize"),
         PlayBarUIController.Instance.basePanel.transform.parent
     );
                // The bonus panel uses GoldenRhinoBonusPrize and is scaled for the screen by
                // DynamicAdaptation.
                boundPrizeObj.AddComponent<GoldenRhinoBonusPrize>();
                boundPrizeObj.transform.localScale = DynamicAdaptation.GetScaleVector3(boundPrizeObj.transform);
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
                OnDestroyTrigger();
                return;
            }


            // Missing fields read as 0. The count fills both count arguments of the new FreeSpin,
            // which replaces the session's current one at the present TotalBets.
            int free_spin_id = JsonUtil.GetInt(message.Data, "free_spin_id", default(int));
            int free_spin_count = JsonUtil.GetInt(message.Data, "free_spin_count", default(int));
            ThemeSession.Instance._FreeSpinInfo.ReplaceFreeSpin(new FreeSpin(free_spin_id, free_spin_count, free_spin_count, 0, ThemeSession.Instance.TotalBets, null));
            UILogicController.Instance.SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
