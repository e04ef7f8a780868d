/*
 * Runs a pick-a-coin jackpot game. ShowJackPotScene builds the popup, hides the result panel,
 * copies the spin result's jackpot_features into curGemsList and wires every button under
 * "playjackpot". Each pick locks the remaining buttons and flips the picked one to show the next
 * feature. It then flies a small icon along a two-point path to the next numbered slot for that
 * tier. EndClick unlocks the buttons and moves to the next feature. When any tier fills three
 * slots, SwitchScene shows the win, counts jackpotCoins up and closes. curGemsList needs one entry
 * for each pick made before a tier reaches three.
 */
using EvleRio;
using TalviVan.fudaole;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.fudaole
{
    public class FuDaoLeJackpotPlayingController : JackPotPlayingController
    {
        private GameObject playJackPot;
        private GameObject showJackPot;

        private const float SWITCH_TIME = 2.0f;

        private AddWinCoins winLabel;
        /// <summary>
        /// The tier codes (1–4) in reveal order, one for each pick.
        /// </summary>
        private List<int> curGemsList = new List<int>();

        private Button[] btns;
        /// <summary>
        /// Buttons not yet picked. SetButtonState only touches these, so picked buttons stay
        /// locked.
        /// </summary>
        private List<Button> buttons;
        /// <summary>
        /// Index of the current pick into curGemsList. It changes only in EndClick, so ChangeImage
        /// and SetCoins read the same entry for one pick.
        /// </summary>
        private int times = 0;
        private GameObject middle;
        private GameObject target;
        /// <summary>
        /// Count of slots filled per tier, which also serves as the target-name suffix. The first
        /// mini pick targets "mini_1".
        /// </summary>
        private int mini_times;
        private int minor_times;
        private int major_times;
        private int grand_times;

        protected override void Awake()
        {
            base.Awake();            
        }

        public override void ShowJackPotScene()
        {
            base.ShowJackPotScene();
            buttons = new List<Button>();

            // The jackpot step in the animation chain waits for this to turn false.
            isShow = true;
            jackPot = Instantiate(jackpotobject, transform, false);
            jackPot.AddComponent<PopUp>().InitPop(true);
            playJackPot = TranformHelper.FindTransformWithName(jackPot.transform, "playjackpot").gameObject;            
            showJackPot = TranformHelper.FindTransformWithName(jackPot.transform, "showjackpot").gameObject;
            winLabel = TranformHelper.FindTransformWithName(showJackPot.transform, "jackpotwin").gameObject.AddComponent<AddWinCoins>();
            // The result panel stays hidden until SwitchScene shows it.
            showJackPot.SetActive(false);
            FuDaoLeSpinResult fudaolespinResult = (FuDaoLeSpinResult)spinResult;
            Debug.Log("福到了spinresult:" + fudaolespinResult);
            Debug.Log("福到了jackpot_features:" + fudaolespinResult.jackpot_features.Count);
            foreach (int jackpotInt in fudaolespinResult.jackpot_features)
            {
                curGemsList.Add(jackpotInt);

            }
            SetCoinsBtn();
        }

        private void SetCoinsBtn()
        {
            if (playJackPot == null)
            {
                return;
            }
            btns = playJackPot.GetComponentsInChildren<Button>();

            for (int i = 0; i < btns.Length; i++)
            {
                buttons.Add(btns[i]);
            }
            Debug.Log("Buttons:" + btns + "       :" + btns.Length);
            foreach (Button button in btns)
            {
                Debug.Log("注册按钮信息:" + button.name);
                button.onClick.AddListener(delegate ()
                {

                    ClickBtn(button);

                });
            }

        }

        private void ClickBtn(Button btn)
        {
            // The picked button is taken out of buttons before all of them are locked, so
            // EndClick's unlock leaves it disabled.
            btn.interactable = false;
            buttons.Remove(btn);
            SetButtonState(false);
            StartCoroutine(ChangeImage(btn));
        }

        IEnumerator ChangeImage(Button btn)
        {
            Image Btn = btn.GetComponent<Image>();
            Image coins = TranformHelper.FindTransformWithName(btn.transform, "golden_coins").GetComponent<Image>();
            // The button shrinks to 0.1 on x over 0.3 s. After a 0.25 s delay, the coin's parent
            // grows back on x and calls SetCoins on this object when that finishes.
            iTween.ScaleTo(btn.gameObject, iTween.Hash(
                   "x", 0.10f,
                   "time", 0.3f,
                   "delay", 0));

            Debug.Log("当前feature为：" + curGemsList[times]);
            // GetTargetName increments a tier counter, so it must run exactly once per pick.
            target = TranformHelper.FindTransformWithName(transform, GetTargetName(curGemsList[times])).gameObject;
            iTween.ScaleTo(coins.transform.parent.gameObject, iTween.Hash(
                "x", 1f,
                "time", 0.3f,
                "delay", 0.25f,
                "oncomplete", "SetCoins",
                "oncompleteparams", coins,
                "oncompletetarget", gameObject
                ));
            // The sprite is swapped at 0.25 s, when the second tween's delay ends.
            yield return new WaitForSeconds(0.25f);
            Sprite sprite = SlotsResourcesLoader.ThemeResourcesLoader.GetSprite(ThemeManager.GetInstance().GetThemeResourcesName() + "/pops/chose/" + GetImageName(curGemsList[times]));
            coins.overrideSprite = sprite;            
        }

        /// <summary>
        /// Spawns a small tier icon at the coin and moves it under jackPot. It then builds a
        /// midpoint that is pushed 50 units outward horizontally and 100 units up, so the icon
        /// travels in a bent line.
        /// </summary>
        private void SetCoins(Image coins)
        {
            Image my = Instantiate(SlotsPrefabs.image, transform);
            my.overrideSprite = SlotsResourcesLoader.ThemeResourcesLoader.GetSprite(ThemeManager.GetInstance().GetThemeResourcesName() + "/pops/chose/" + GetImageName(curGemsList[times])+"_small");
            my.SetNativeSize();
            my.transform.position = coins.transform.position;
            my.transform.SetParent(jackPot.transform);

            GameObject mid = new GameObject();
            mid.transform.SetParent(jackPot.transform);
            Vector2 sub = target.transform.position - my.transform.position;
            float x = 0f;
            if (sub.x < 0)
            {
                // Example: icon at (100, 200) and target at (300, 0) give sub = (200, −200), x =
                // 100 + 100 + 50 = 250 and y = 200 − 100 + 100 = 200.
                x = my.transform.position.x + sub.x / 2 - 50;
            }
            else
            {
                x = my.transform.position.x + sub.x / 2 + 50;
            }
            float y = my.transform.position.y + sub.y / 2 + 100;
            mid.transform.position = new Vector2(x, y);
            mid.name = "middle";
            Vector3[] path = new Vector3[] {
                mid.transform.position,target.transform.position
            };

            // The icon moves in 0.2 s through the midpoint to the slot, and EndClick runs when it
            // arrives.
            iTween.MoveTo(my.gameObject, iTween.Hash(
                "time", 0.2f,
                "path", path,
                "easetype", "linear",
                "oncomplete", "EndClick",
                "oncompleteparams", "end",
                "oncompletetarget", gameObject
                ));


        }
        /// <summary>
        /// Maps codes 1–4 to mini, minor, major and grand. Any other code returns null.
        /// </summary>
        private string GetImageName(int jackpot_int)
        {
            if (jackpot_int == 1)
            {
                return "mini";
            }
            else if (jackpot_int == 2)
            {
                return "minor";
            }
            else if (jackpot_int == 3)
            {
                return "major";
            }
            else if (jackpot_int == 4)
            {
                return "grand";
            }
            return null;
        }

        /// <summary>
        /// Side effect: each call moves that tier's counter forward before building the name.
        /// </summary>
        private string GetTargetName(int jackpot_int)
        {
            Debug.Log("jackpot_int为：" + jackpot_int);
            if (jackpot_int == 1)
            {
                mini_times++;
                return "mini_" + mini_times;
            }
            else if (jackpot_int == 2)
            {
                minor_times++;
                return "minor_" + minor_times;
            }
            else if (jackpot_int == 3)
            {
                major_times++;
                return "major_" + major_times;
            }
            else if (jackpot_int == 4)
            {
                grand_times++;
                return "grand_" + grand_times;
            }
            return null;
        }

        private void SetButtonState(bool isInteractable)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].interactable = isInteractable;
            }
        }


        private void EndClick()
        {
            SetButtonState(true);
            times++;
            // The first tier to fill three slots ends the game. With picks 1, 2, 1, 3, 1, mini
            // reaches three on the fifth pick.
            if (mini_times == 3 || minor_times == 3 || major_times == 3 || grand_times == 3)
            {
                foreach (Button button in btns)
                {
                    if (button.interactable)
                    {
                        button.interactable = false;
                    }
                }
                StartCoroutine(SwitchScene());
            }
        }
        /// <summary>
        /// Uses real time, so timeScale has no effect. It waits 2 s, shows the win panel, counts up
        /// over 2 s, removes the panel after 3 s, then closes 2 s later.
        /// </summary>
        private IEnumerator SwitchScene()
        {
            yield return new WaitForSecondsRealtime(SWITCH_TIME);
            {
                showJackPot.SetActive(true);
                PopUp up = showJackPot.AddComponent<PopUp>();
                up.InitPop(true);
                // The popup label and the bottom bar both add jackpotCoins over the same duration.
                winLabel.AddCoins(jackpotCoins, SWITCH_TIME, 0f);
                BottomBarUIController.Instance.total_win_coins.AddCoins(jackpotCoins, SWITCH_TIME, 0f);
                yield return new WaitForSecondsRealtime(3);
                up.DestroyPop();
                yield return new WaitForSecondsRealtime(2);
                CloseAfterSwitch();
            }
        }
        void CloseAfterSwitch()
        {
            base.Close();
        }
    }
}
