/*
 * Plays the settlement at the end of the BeyondOasis respin feature once IsReady reports the last
 * respin. PlayAnimation runs a coroutine chain that first plays a spine animation on every fixed
 * symbol. It then collects each fixed symbol one by one, either through a jackpot scene or by
 * reading its coin value, sending a lightning effect to the total-win label while the bottom bar
 * counts up. The summed coins go into a total-win popup whose Collect button ends the wait, and
 * any GRAND jackpot in the session's result list is shown after that. The isShowTotalWin flag
 * links the popup to its waiting coroutine, and IsSettlementFinished is set by the Collect handler
 * or by ShowJackpot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TalviVan.beyondoasis
{
    /// <summary>
    /// 重转结算表现
    /// </summary>
    public class BeyondOasisRespinSettlementPlayer : RespinSettlementPlayer
    {
        private const float SHOE_RESPIN_TIME = 2f;
        private const float MIN_PLAYING_TIME = 2f;

        protected bool isShowTotalWin = false;
        /// <summary>
        /// The lowercased theme resource name is read when the field is initialised and serves as
        /// the prefix for prefab paths.
        /// </summary>
        public string path = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName().ToLower();

        /// <summary>
        /// The minimum and maximum are equal: 2 seconds per fixed symbol plus MIN_PLAYING_TIME. For
        /// example, 6 fixed symbols give 14 seconds.
        /// </summary>
        protected override float GetMinimumPlayingTime()
        {
            return 2f * BeyondOasis.GetFixedList().Count + MIN_PLAYING_TIME;
        }
        protected override float GetMaximumPlayingTime()
        {
            return 2f * BeyondOasis.GetFixedList().Count + MIN_PLAYING_TIME;
        }

        /// <summary>
        /// No sound comes from the base player; each step inside the coroutines plays its own
        /// sound.
        /// </summary>
        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override void PlayAnimation()
        {
            StartCoroutine(PlayRespinSettlementAnimation());
        }

        protected virtual IEnumerator PlayRespinSettlementAnimation()
        {
            Debug.Log("PlayRespinSettlementAnimation");
            // The spine pass must finish before the one-by-one collect begins, so each step is
            // awaited in turn.
            yield return StartCoroutine(Ani_ShowReSpin());
            yield return StartCoroutine(Ani_ShowReSpinOneByOne((BeyondOasisSpinResult)spinResult));
            yield break;
        }

        public virtual IEnumerator Ani_ShowReSpin()
        {
            // The remaining-respins display is hidden, and the code waits 2 seconds before the
            // fixed symbols animate.
            BeyondOasis.instance.ReMaining.gameObject.SetActive(false);
            yield return new WaitForSeconds(2f);

            if (LightningLinkPlayingScene.Instance.CurThemeUtility == null)
            {
                Debug.LogError("Ani_ShowReSpin 数据错误请检查！！1");
                yield break;
            }
            List<ItemImage> fixedList = LightningLinkPlayingScene.Instance.CurThemeUtility.GetFixedList();
            Debug.Log("BeyondOasis.GetFixedList():" + BeyondOasis.GetFixedList().Count);
            foreach (ItemImage item in BeyondOasis.GetFixedList())
            {
                if (item != null)
                {
                    // A fresh SpineAnimation is added to each fixed symbol, its mask is removed,
                    // and it is initialised with the symbol's AnimationName before playing.
                    SpineAnimation spine = (item.Image.gameObject).AddComponent<SpineAnimation>();
                    spine.RemoveMask(true);
                    spine.AnimationOrder(true);
                    spine.InitAnimationObj(item.Item.symbol.AnimationName);
                    if (spine != null)
                    {
                        spine.Play(2, 0, 1);
                    }
                }

            }
            yield return new WaitForSeconds(1f);
        }

        public virtual IEnumerator Ani_ShowReSpinOneByOne(BeyondOasisSpinResult result)
        {
            // jackpot_num indexes result.JackpotWinList in the order that JACKPOT labels appear in
            // the fixed list, so that list needs one entry per JACKPOT label, in the same order.
            int jackpot_num = 0;
            long total_coins = 0;
            string sound_name = "onebyone_0";
            yield return new WaitForSeconds(0.5f);
            if (LightningLinkPlayingScene.Instance.CurThemeUtility == null)
            {
                Debug.LogError("Ani_ShowReSpinOneByOne 数据错误请检查！！1");
                yield break;
            }
            List<ItemImage> fixedList = LightningLinkPlayingScene.Instance.CurThemeUtility.GetFixedList();
            foreach (ItemImage bonus in fixedList)
            {
                int column = bonus.Column;
                // The label kind is read from the first child's name split on '_', using the
                // second-to-last part. For example, a name ending in '_JACKPOT_mini' counts as a
                // jackpot, so the name needs at least two parts.
                Transform bonus_image = bonus.Image.transform.GetChild(0);
                string[] name = bonus_image.name.Split('_');
                long add_coins;
                if (name[name.Length - 2] == "JACKPOT")
                {
                    sound_name = "mini_minor";
                    Debug.Log("当前结果的jackpotlist:" + result.JackpotWinList.Count);
                    JackpotWin jackpotResult = result.JackpotWinList[jackpot_num];
                    yield return StartCoroutine(ShowJackpot(result, jackpotResult.jackpotType, jackpotResult));
                    add_coins = jackpotResult.coins;
                    jackpot_num++;
                }
                else
                {
                    // Coin labels are valued through BeyondOasis.AddBonusCoins, and the sound is
                    // chosen from that value as a multiple of the total bet.
                    add_coins = BeyondOasis.AddBonusCoins(bonus.Image.transform);
                    sound_name = GetLightningLinkSound(add_coins);
                }

                ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(bonus);
                if (symbolAnimation != null)
                {
                    symbolAnimation.Play(2f, 0, 1);
                }

                Vector3 endPos = BottomBarUIController.Instance.label_total_win.transform.position;
                Vector3 startPos = bonus.Image.transform.position;

                // Both effects travel from the symbol to the total-win label, and the lightning
                // effect plays the chosen sound once it finishes.
                LightningAnimationSettlementData settlementeEffectData1 = new LightningAnimationSettlementData(LightningAnimationSettlementData.ParticleSettlementType.LightningEffect)
                {
                    StartPos = startPos,
                    EndPos = endPos,
                    AfterPlayEvent = (obj) =>
                    {
                        SlotsSoundPlayer.Instance.Play(sound_name);
                    },
                };
                LightningAnimationSettlementData settlementeEffectData2 = new LightningAnimationSettlementData(LightningAnimationSettlementData.ParticleSettlementType.BurstEffect)
                {
                    StartPos = startPos,
                    EndPos = endPos,
                };

                // The coins are added only after the effects finish, with a 0.3 second count-up,
                // so the total rises when the lightning arrives.
                yield return LightningLinkThemeUtility.PlayLightLink(settlementeEffectData1, settlementeEffectData2);

                BottomBarUIController.Instance.total_win_coins.AddCoins(add_coins, 0.3f, 0f);
                total_coins += add_coins;

                yield return new WaitForSeconds(0.3f);
            }
            yield return StartCoroutine(ShowTotalWinPanel(total_coins, result));
            yield break;
        }


        IEnumerator ShowTotalWinPanel(long total_coins, BeyondOasisSpinResult result) {
            // ShowTotalWin is started but not awaited. The WaitUntil below holds until the Collect
            // click clears isShowTotalWin, and the fixed symbols stay hidden while the popup is
            // up.
            StartCoroutine(ShowTotalWin(total_coins));
            BeyondOasis.instance.SetFixedActive(false);
            yield return new WaitUntil(() => { return !isShowTotalWin; });
            BeyondOasis.instance.SetFixedActive(true);
            // GRAND entries in the session's jackpot list are shown only after the popup closes,
            // each followed by a 1 second count-up on the bottom bar.
            if (ThemeSession.Instance.SpinResultList != null)
            {
                foreach (JackpotWin jackpot in ThemeSession.Instance.SpinResultList.jackpotWinList)
                {
                    if (jackpot.jackpotType == JackpotType.GRAND)
                    {
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(ShowJackpot(result, jackpot.jackpotType, jackpot));
                        BottomBarUIController.Instance.total_win_coins.AddCoins(jackpot.coins, 1f, 0f);
                    }
                }
            }
            SlotsMusicPlayer.Instance.PlayNormalBGM();
            yield break;
        }

        protected void CreateLightning(Transform parent, string sound_name) {
            SlotsSoundPlayer.Instance.Play(sound_name);
            
            // The lightning prefab is spawned at the parent, and iTween moves its end_pos child to
            // the total-win label over 0.3 seconds. The whole object is destroyed at 0.35 seconds,
            // just after the move ends.
            GameObject lightning = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/lightning"), parent.position, Quaternion.identity, parent);
            Transform endObj = TranformHelper.FindTransformWithName(lightning.transform,"end_pos");
            iTween.MoveTo(endObj.gameObject, iTween.Hash("position", BottomBarUIController.Instance.label_total_win.transform.position, "time", 0.3f, "oncomplete", "MoveDownToDestroy"));

            Destroy(lightning, 0.35f);
        }
        protected virtual string GetLightningLinkSound(long coins)
        {
            // Coins divided by the total bet pick one of six sound tiers. For example, 1,200 on a
            // bet of 100 gives 12, which selects onebyone_2. A ratio of exactly 10 also lands in
            // onebyone_2, while ratios above 50, ratios of zero or below, and a zero total bet all
            // fall to onebyone_5.
            float total = coins / (float)ThemeSession.Instance.TotalBets;
            if (total > 0 && total <= 4)
            {
                return "onebyone_0";
            }
            else if (total > 4 && total < 10)
            {
                return "onebyone_1";
            }
            else if (total >= 10 && total <= 15)
            {
                return "onebyone_2";
            }
            else if (total > 15 && total <= 20)
            {
                return "onebyone_3";
            }
            else if (total > 20 && total <= 50)
            {
                return "onebyone_4";
            }
            else
            {
                return "onebyone_5";
            }

        }

        protected virtual IEnumerator ShowTotalWin(long total_coins)
        {
            // isShowTotalWin is raised here and cleared only in OnCollectButtonClick, which
            // releases ShowTotalWinPanel.
            isShowTotalWin = true;
            GameObject total_win = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/elect_feature_win"), PlayBarUIController.Instance.TopView.transform);
            Transform bg = TranformHelper.FindTransformWithName(total_win.transform, "bg");
            SlotsSoundPlayer.Instance.Play("lightning_collect");
            // The PopupEffect is added to the bg child and given the total and the uniform scale
            // of this transform before it pops.
            PritaTra.PopupEffect popupEffect = bg.gameObject.AddComponent<PritaTra.PopupEffect>();
            popupEffect.SetCoins(total_coins, "win_coins", true);
            popupEffect.SetAdaptation(DynamicAdaptation.GetScaleUniform(transform));
            popupEffect.Popup();
            Button collect_button = TranformHelper.FindTransformWithName(total_win.transform, "Collect").GetComponent<Button>();
            if (collect_button != null)
            {
                collect_button.onClick.AddListener(() => { OnCollectButtonClick(total_win, popupEffect); });
            }
            // The masks and the respin container are removed, and the game frame is destroyed,
            // while the popup covers the reels.
            DestroyRespinObj();
            Destroy(BeyondOasis.instance.game_frame);
            yield return new WaitForSeconds(0.5f);
        }

        protected void OnCollectButtonClick(GameObject total_win, PritaTra.PopupEffect popupEffect)
        {
            popupEffect.CollectOnClick();
            Destroy(total_win);
            isShowTotalWin = false;
            // If the session holds a GRAND jackpot, IsSettlementFinished stays false so that
            // ShowTotalWinPanel can still play it, and ShowJackpot then sets it to true.
            bool isJackpot = false;
            foreach (JackpotWin jackpot in ThemeSession.Instance.SpinResultList.jackpotWinList)
            {
                if (jackpot.jackpotType == JackpotType.GRAND)
                {
                    isJackpot = true;
                }
            }
            if (isJackpot)
            {
                IsSettlementFinished = false;
            }
            else
            {
                IsSettlementFinished = true;
            }
        }

        /// <summary>
        /// 表演构架获得jackpot
        /// </summary>
        protected virtual IEnumerator ShowJackpot(BeyondOasisSpinResult spinResult, JackpotType type, JackpotWin jackpotResult)
        {
            // The jackpot coins are credited to the user before the scene plays.
            EvleRio.UserData.user.AddCoins(jackpotResult.coins);
            // The jackpot controller type comes from SlotsClasses and is added to this object. Its
            // isShow flag gates the wait below, with the fixed symbols hidden until it clears.
            var jackpotShow = gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;

            jackpotShow.SetJackPotData(jackpotResult.coins, jackpotResult.jackpotType, spinResult);
            jackpotShow.ShowJackPotScene();

            SlotsSoundPlayer.Instance.Play("major_grand");
            BeyondOasis.instance.SetFixedActive(false);
            yield return new WaitUntil(() => { return !jackpotShow.isShow; });
            BeyondOasis.instance.SetFixedActive(true);


            yield return new WaitForSeconds(0.3f);
            // Only a GRAND jackpot finishes the settlement here. Smaller jackpots shown during the
            // one-by-one collect leave the flag to the Collect handler.
            if (type == JackpotType.GRAND)
            {
                IsSettlementFinished = true;
            }
            yield break;
        }

        protected void DestroyRespinObj() {
            // The item_mask child is removed from every cell in the current config's column and
            // row grid before the container is reset and item_tiao_1 is dropped.
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                for (int j = 0; j < ThemeConfigPool.GetCurrentConfig().Rows; j++)
                {
                    DestroyMask(i, j);
                }
            }
            Transform item_tiao_1 = TranformHelper.FindTransformWithName(this.transform, "item_tiao_1");
            RotationController.Instance.ReSetContainer();
            if (item_tiao_1 != null)
            {
                Destroy(item_tiao_1.gameObject);
            }
        }
        protected void DestroyMask(int col,int row) {
            ItemImage itemImage = RotationController.Instance.GetItemImage(col, row);
            if (itemImage != null)
            {
                Transform mask = TranformHelper.FindTransformWithName(itemImage.Image.transform, "item_mask");
                if (mask != null)
                {
                    Destroy(mask.gameObject);
                }
            }

        }

        protected override bool IsReady()
        {
            Debug.Log("ThemeSession.Instance.IsLastRespin():" + ThemeSession.Instance.IsLastRespin());
            // Settlement starts only on the last respin.
            if (ThemeSession.Instance.IsLastRespin())
            {
                return true;
            }
            return false;
        }
    }
}
