/*
 * Plays the fast-cash win when a spin hits fast money. It takes the cash symbol recorded by
 * SheDevilFastCashRotationUnit and moves it into the "fast_cash_resultview". An appear spine
 * animation plays for 1 s, then a win spine for 3 s. A money-win popup then counts up the coins
 * for 7 s before it fades out, after which every collected animation is stopped and the won
 * jackpot is reset. Stop puts the cash image back under its background and makes it visible again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using PritaTra;

namespace TalviVan.shedevil_fast
{
    public class SheDevilFastcastWinPlayer : FastcastWinPlayer
    {
        GameObject fast_money_win;
        GameObject coin_image;
        /// <summary>
        /// Set in Play from the spin result, so IsReady returns false until Play has run.
        /// </summary>
        private bool isReady;
        UnityEngine.UI.Image cashImage;
        ISymbolAnimation symbolAnimation_2;
        Transform trans;

        /// <summary>
        /// Collects each animation started in PlayAnimation and MoneyWin so they can all be stopped
        /// together at the end.
        /// </summary>
        List<ISymbolAnimation> list_animation = new List<ISymbolAnimation>();
        protected override float GetMinimumPlayingTime()
        {
            return 0f;
        }
        protected override float GetMaximumPlayingTime()
        {
            return 0f;
        }

        protected override bool IsReady()
        {
            return isReady;
        }

        public override IEnumerator Play()
        {
            // Assumes the result is a SheDevilFastSpinResult; any other type throws.
            SheDevilFastSpinResult sheDevilSpinResult = (SheDevilFastSpinResult)spinResult;
            this.isReady = sheDevilSpinResult.IsHitFastMontey();
            if (!IsReady())
            {
                yield break;
            }
            startTime = TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            // Play waits for the whole PlayAnimation sequence (1 + 3 + 7 = 11 s) before it
            // continues.
            yield return StartCoroutine(PlayAnimation(sheDevilSpinResult));
            // The minimum time is 0, so this wait is skipped.
            if (GetMinimumPlayingTime() > 0.0001f)
            {
                yield return new WaitForSeconds(GetMinimumPlayingTime());
            }
            // The spin button comes back only when the result neither chooses nor awards free
            // spins.
            if (spinResult.ChooseFreeSpin == 0 && spinResult.FreeSpinCount == 0)
            {
                Debug.Log("animation chain base freture player:BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE)");
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }
            // The maximum equals the minimum (both 0), so no extra wait happens.
            if (GetMaximumPlayingTime() > GetMinimumPlayingTime())
            {
                maxWaiting = new WaitForSeconds(GetMaximumPlayingTime() - GetMinimumPlayingTime());
                yield return this.maxWaiting;
            }
        }

        IEnumerator PlayAnimation(SheDevilFastSpinResult sheDevilSpinResult)
        {
            ItemImage itemImage = UnityEngine.Object.FindObjectOfType<SheDevilFastCashRotationUnit>().GetFastCashItemImage();
            // No result item is recorded unless a column was built with result_row items, and in
            // that case there is nothing to animate.
            if (itemImage == null)
            {
                yield break;
            }
            cashImage = itemImage.Image;
            // The parent is the symbol-24 background that CreateSymbolGroup placed the symbol
            // under. It is hidden while the symbol is shown in the result view, and Stop
            // reactivates it and reparents the symbol back.
            trans = cashImage.transform.parent;
            trans.gameObject.SetActive(false);
            Transform view = TranformHelper.FindTransformWithName(transform.root,"fast_cash_resultview");
            cashImage.transform.SetParent(view);
            string typename = sheDevilSpinResult.fastMoney.FastMoney_type;

            // The animation name is the type plus a suffix. For example, type "grand" plays
            // "grand_appear".
            ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSpineAnimation(cashImage, typename + "_appear",true);
            symbolAnimation.Play(1, 0, 1);
            
            list_animation.Add(symbolAnimation);
            yield return new WaitForSeconds(1);
            symbolAnimation_2 = SymbolAnimationBuilder.BuildSpineAnimation(cashImage, typename + "_win",true);

            // Only alpha is set to 0 and the colour is kept. Stop restores alpha to 1.
            cashImage.color = new Color(cashImage.color.r, cashImage.color.g, cashImage.color.b, 0);

            symbolAnimation_2.Play(2,0,3);
            yield return new WaitForSeconds(3);
            MoneyWin();
            yield return new WaitForSeconds(7);
            // fast_money_win stays null when the popup prefab could not be loaded, so the fade-out
            // is skipped.
            if (fast_money_win != null)
            {
                Painter.FadeTo(coin_image.transform, 0, 0.2f, true);
                iTween.ScaleTo(coin_image, new Vector3(0.3f, 0.3f, 0.3f), 0.3f);
                // Destroyed after 0.2 s, the same time as the coin image fade.
                UnityEngine.Object.Destroy(fast_money_win, 0.2f);
            }
            foreach(var item in list_animation)
            {
                item.Stop();
            }
            // The type name is upper-cased to match a JackpotType member. For example, "grand"
            // becomes GRAND; a name with no matching member throws.
            JackpotType type = (JackpotType)System.Enum.Parse(typeof(JackpotType), typename.ToUpper());
            ((SheDevilFastJackpotUIController)JackPotUIController.GetInstance()).ResetJackpot(type);
        }

        void MoneyWin()
        {
            SheDevilFastSpinResult sheDevilSpinResult =(SheDevilFastSpinResult) this.spinResult;
            // The prefab path is built from the current theme's resources name.
            GameObject money_win_prefab = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/fash_money_win");
            if (money_win_prefab != null)
            {
                fast_money_win = GameObject.Instantiate(money_win_prefab, PlayBarUIController.Instance.TopView);
                Image image = TranformHelper.FindChildByName<Image>(fast_money_win.transform, "type");
                Text coins = TranformHelper.FindChildByName<Text>(fast_money_win.transform, "coins");
                coin_image = TranformHelper.FindTransformWithName(fast_money_win.transform, "coin_image").gameObject;
                // The type sprite and coin counters are set only when both the "type" image and
                // the "coins" text exist.
                if (image != null && coins != null)
                {
                    string type_path = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/fastcash/popup/tc_" + sheDevilSpinResult.fastMoney.FastMoney_type;
                    image.sprite = SlotsResourcesLoader.GetSprite(type_path);
                    image.overrideSprite = image.sprite;

                    AddWinCoins awc = coins.gameObject.AddComponent<AddWinCoins>();
                    awc.AddCoins(sheDevilSpinResult.fastMoney.FastMoney_Coin, 2f, 0);
                    // The same amount also goes to the total-win counter. SheDevilFastController
                    // credits the user's coins separately.
                    AddTotalWinCoins.Instance.AddCoins(sheDevilSpinResult.fastMoney.FastMoney_Coin, 2f, 0f);
                }
                Painter.FadeTo(coin_image.transform, 0.3f, 0, true);
                Painter.FadeTo(coin_image.transform, 1, 0.5f, true);
                // Scales the coin image from 3× down to its current size over 0.5 s.
                iTween.ScaleFrom(coin_image, new Vector3(3f, 3f, 3f), 0.5f);

                Image fire1ani = TranformHelper.FindChildByName<Image>(coin_image.transform, "fire_1");
                ISymbolAnimation es1 = SymbolAnimationBuilder.BuildFrameAnimation(fire1ani, "fire_won");
                es1.Play(2, 0, 10);
                list_animation.Add(es1);
                ISymbolAnimation es2 = SymbolAnimationBuilder.BuildFrameAnimation(coin_image.GetComponent<Image>(), "fire_won_2");
                es2.Play(2,0,10);
                list_animation.Add(es2);
            }

        }

        public override void Stop()
        {
            // symbolAnimation_2 exists only once the win animation has been built. A Stop before
            // that point skips the restoration and only runs the base Stop.
            if (symbolAnimation_2 != null)
            {
                trans.gameObject.SetActive(true);
                cashImage.color = new Color(cashImage.color.r, cashImage.color.g, cashImage.color.b, 1);
                symbolAnimation_2.Stop();
                cashImage.transform.SetParent(trans);
            }
            base.Stop();
        }
    }
}
