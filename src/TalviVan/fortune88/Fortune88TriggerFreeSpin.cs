/*
 * Runs the free-spin choice screen. Start adds a fade-in component to the first child, runs the
 * base start-up, then Init wires the "multiple_N" buttons (4, 8, 15, 25) and the "multiple_dice"
 * button to ButtonOnClick, with dice passed as 0. ButtonOnClick locks the buttons and then sends
 * the choice with SendUserChoose. OnChooseFreeSpin handles the reply. A successful reply that
 * carries "dice_count" credits total_wins at once, spawns a dice prefab to show the result, and
 * ends the trigger. Every other reply goes to the base handler.
 */
using EvleRio;
using EvviRex;
using TalviVan;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.fortune88
{
    public class Fortune88TriggerFreeSpin : TriggerFreeSpin
    {
        /// <summary>
        /// Each value N must match a child named "multiple_N". No entry may be 0, because 0 marks
        /// the dice option in ButtonOnClick.
        /// </summary>
        private int[] ChooseCount = new int[] { 4, 8, 15, 25 };

        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<ChooseFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            int[] chooseCounts = ChooseCount;
            for (int i = 0; i < chooseCounts.Length; i++)
            {
                // The local is declared inside the loop body, so each listener captures its own
                // count rather than a shared loop variable.
                int count = chooseCounts[i];
                Button btn = TranformHelper.FindTransformWithName(transform, "multiple_" + count).GetComponent<Button>();
                btn.onClick.AddListener(delegate ()
                {
                    ButtonOnClick(count);
                });
            }
            Button btn2 = TranformHelper.FindTransformWithName(transform, "multiple_dice").GetComponent<Button>();
            btn2.onClick.AddListener(delegate ()
            {
                // The dice choice is sent as 0, which is the value that ButtonOnClick routes to
                // its dice branch.
                ButtonOnClick(0);
            });
        }

        private void ButtonOnClick(int chooseCount)
        {
            try
            {
                // For dice, every count button gets interactable = false and the dice button
                // itself is switched off with enabled = false.
                if (chooseCount == 0)
                {
                    int[] chooseCounts = this.ChooseCount;
                    for (int i = 0; i < chooseCounts.Length; i++)
                    {
                        int count = chooseCounts[i];
                        TranformHelper.FindTransformWithName(this.transform, "multiple_" + count).GetComponent<Button>().interactable = false;
                    }
                    TranformHelper.FindTransformWithName(this.transform, "multiple_dice").GetComponent<Button>().enabled = false;
                }
                else
                {
                    int[] chooseCounts = this.ChooseCount;
                    for (int i = 0; i < chooseCounts.Length; i++)
                    {
                        int count = chooseCounts[i];
                        // The chosen count button is switched off with enabled = false. The other
                        // count buttons and the dice button get interactable = false.
                        if (count == chooseCount)
                        {
                            TranformHelper.FindTransformWithName(this.transform, "multiple_" + count).GetComponent<Button>().enabled = false;
                        }
                        else
                        {
                            TranformHelper.FindTransformWithName(this.transform, "multiple_" + count).GetComponent<Button>().interactable = false;
                        }
                    }
                    TranformHelper.FindTransformWithName(this.transform, "multiple_dice").GetComponent<Button>().interactable = false;
                }
            }
            catch (Exception e)
            {
                // If any lookup fails, the exception is logged and every Button component under
                // this object is disabled, so no further choice can be clicked.
                Debug.LogException(e);
                Button[] btns = gameObject.GetComponentsInChildren<Button>();
                foreach (Button btn in btns)
                {
                    btn.enabled = false;
                }
            }
            // This runs after the try/catch, so the choice is sent even when locking the buttons
            // failed.
            SendUserChoose(chooseCount);
        }

        public override void OnChooseFreeSpin(ReceiveMessage message)
        {
            if (message.IsSucceed())
            {
                // A "dice_count" key marks a dice outcome. Any other successful reply uses the
                // base free-spin handling.
                if (JsonUtil.Contains(message.Data, "dice_count"))
                {
                    // total_wins is read as a float and truncated, so 1234.9 becomes 1234. The
                    // coins are credited before the prefab loads, so the credit doesn't depend on
                    // the dice animation.
                    long totalWins = (long)JsonUtil.GetFloat(message.Data, "total_wins");
                    UserData.user.AddCoins(totalWins);
                    GameObject diceObj = null;
                    try
                    {
                        // The dice object is created under the basePanel's parent with world
                        // position kept off, then its scale is reset and it is moved under
                        // basePanel.
                        diceObj = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/touzi_wind"), PlayBarUIController.Instance.basePanel.transform.parent, false);
                        diceObj.transform.localScale = Vector3.one;
                        diceObj.transform.SetParent(PlayBarUIController.Instance.basePanel.transform);
                        diceObj.GetComponent<Fortune88DiceController>().SetDiceResult(message.Data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        // A partly set-up dice object is destroyed so that it doesn't stay on
                        // screen.
                        if (diceObj != null)
                        {
                            GameObject.Destroy(diceObj);
                        }
                        PlatformHelper.GetPlatformHelper().Toast("Fail to load dice feature,but your win coins still added");
                        // The first call adds totalWins to the bottom label. The second adds
                        // whatever gap remains between the user's balance and the label's value as
                        // read by GetLabelCoins.
                        BottomBarUIController.Instance.total_win_coins.AddCoins(totalWins, 1.5f, 0f);
                        BottomBarUIController.Instance.total_win_coins.AddCoins(UserData.user.GetCoins() - BottomBarUIController.Instance.total_win_coins.GetLabelCoins(), 1.5f, 0f);
                        // The spin button is enabled here because the dice flow that would
                        // otherwise continue the spin never started.
                        BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
                    }
                    // The trigger ends in both the success path and the failure path of the dice
                    // branch.
                    OnDestroyTrigger();
                }
                else
                {
                    base.OnChooseFreeSpin(message);
                }
            }
            else
            {
                base.OnChooseFreeSpin(message);
            }
        }
    }
}
