/*
 * Drives the ButterflyKiss free-spin choice screen. The current free spin's "butterflybonus" type
 * decides which controls start enabled: type 0 enables the four count buttons and disables the
 * random button, and type 1 does the reverse. A count button sends the choice through
 * SendUserChoose, while the random button sends a "select_free_spins" feature request with game
 * type "butterflybonus". The reply arrives in OnChooseFreeSpin. A paid bonus is counted up and
 * credited, after which the count buttons are enabled; other successful replies go to the base
 * handling; failures show a toast and restore the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;
using EvviRex;
using LitJson;
using TalviVan;

namespace TalviVan.butterflykiss{
    public class ButterflyKissTriggerFreeSpin : TriggerFreeSpin
    {
        private Button mButton_Choose_Random;
        /// <summary>
        /// These counts both name the buttons ("free_choose_btn_" plus the count) and are the
        /// values sent when a button is pressed.
        /// </summary>
        private int[] ChooseCount = { 5, 10, 15, 20 };
        List<Button> buttons = new List<Button>();
        private int  butterflyBonus;
        private long totalwins;
        Text butterflyBonusText;

        protected override void Start()
        {
            base.Start();
            SlotsMusicPlayer.Instance.PlaySpecialBGM("choose_bgm");
            Init();
        }

        protected override void Init()
        {
            Debug.Log("特殊字段：" + ThemeSession.Instance._FreeSpinInfo.FreeSpinList.Count);
             butterflyBonus = JsonUtil.GetInt(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData(), "butterflybonus");

            foreach (var count in ChooseCount)
            {
                Debug.Log("当前物体为："+transform.name);
                Debug.Log("当前按钮为：free_choose_btn_"+count);
               
                Button button = TranformHelper.FindTransformWithName(transform, 
                    "free_choose_btn_"+count).GetComponent<Button>();
         
                // Each foreach iteration captures its own count variable, so each button sends the
                // count in its own name.
                button.onClick.AddListener(delegate ()
                {
                    ButtonOnClick(count);
                });
                buttons.Add(button);
            }


            mButton_Choose_Random = TranformHelper.FindTransformWithName(transform, 
                "free_choose_btn_random").GetComponent<Button>();
            mButton_Choose_Random.onClick.AddListener(delegate ()
            {
                ButtonRandomOnClick();
            });

            butterflyBonusText = TranformHelper.FindTransformWithName(mButton_Choose_Random.transform, 
                "butterflyBonusText").GetComponent<Text>();
            
            // Types other than 0 and 1 leave the buttons as the prefab set them.
            if (butterflyBonus == 0)
            {
                mButton_Choose_Random.interactable = false;
            }
            else if (butterflyBonus == 1)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].interactable = false;
                }
            }
        }
    
        /// <summary>
        /// The random button is disabled at once, which blocks a repeat request until a failed
        /// reply enables it again.
        /// </summary>
        private void ButtonRandomOnClick()
        {
            mButton_Choose_Random.interactable = false;
            SendRandom();
        }

        // 选择游戏逻辑
        private void ButtonOnClick(int count)
        {
            try
            {
                SendUserChoose(count);
                foreach (var b in buttons)
                {
                    if (b.name.Equals("free_choose_btn_" + count))
                    {
                        b.interactable = false;
                    }
                    else
                    {
                        b.interactable = false;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                foreach (var b in buttons)
                {
                    b.interactable = false;
                }
                SendUserChoose(count);
            }
        }

        private void SendRandom()
        {
            // The free-spin id is taken from the first entry of FreeSpinList and the count from
            // FreeSpinLeft, not from any button.
            ChooseGameType(ThemeSession.Instance.ThemeName,
                ThemeSession.Instance.FreeSpinLeft(), "butterflybonus", ThemeSession.Instance._FreeSpinInfo.FreeSpinList[0].Id);
        }

        //选择freegame类型
        private void ChooseGameType(string themeName, int free_spin_count, string gameType, int freespin_id)
        {
            JsonData jsonData = new JsonData();
            jsonData["theme_name"] = themeName;
            jsonData["feature_game"] = "select_free_spins";
            jsonData["free_spin_count"] = free_spin_count;
            jsonData["game_type"] = gameType;
            jsonData["free_spin_id"] =freespin_id;
            TcpClient.Instance.SocketSend("slots_feature_game", jsonData, null);
        }

        public override void OnChooseFreeSpin(ReceiveMessage message)
        {
            StartCoroutine(ChooseFreeSpin(message));
        }

        private IEnumerator ChooseFreeSpin(ReceiveMessage message)
        {
            // Code 0 means success. Any other code re-enables the buttons allowed for this type (only
            // the counts once the bonus is paid) so the player can retry.
            if (0 == message.Code)
            {
                if (JsonUtil.Contains(message.Data, "totalwins"))
                {
                    Debug.Log("message:"+JsonMapper.ToJson(message.Data));
                    totalwins = JsonUtil.GetLong(message.Data, "totalwins");
                    // The payout is counted up on the bonus label over 2 seconds and added to both
                    // the session's bonus coins and the user's coins. The two 2-second waits then
                    // delay the total-win label and the enabling of the count buttons, 4 seconds
                    // in all.
                    butterflyBonusText.gameObject.AddComponent<AddWinCoins>().AddCoins(totalwins, 2f);
                    ThemeSession.Instance.AddBonusCoins(totalwins);
                    UserData.user.AddCoins(totalwins);
                    yield return new WaitForSeconds(2.0f);
                    if (BottomBarUIController.Instance.total_win_coins != null)
                    {
                        BottomBarUIController.Instance.total_win_coins.SetLabelCoins(ThemeSession.Instance.TotalWins);//参加BonusGame的总赢钱
                    }
                    yield return new WaitForSeconds(2.0f);
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        buttons[i].interactable = true;
                    }
                }
                else
                {
                    base.OnChooseFreeSpin(message);
                }
            }
            else
            {
                PlatformHelper.GetPlatformHelper().Toast("Sorry, Time out receiving message ! Please click again.");
                // Example: with butterflyBonus 1 and no payout yet (totalwins 0), only the random
                // button is enabled; with butterflyBonus 1 after a payout of 500, only the count
                // buttons are enabled; with butterflyBonus 0, only the count buttons are enabled.
                mButton_Choose_Random.interactable = butterflyBonus != 0 && totalwins == 0;
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].interactable = butterflyBonus != 1 || totalwins != 0;
                }
            }
        }
    }
}
