/*
 * Plays the end of a liondance respin round as coroutine stages run in sequence. On the last
 * respin it first hides the remaining counter and plays each fixed symbol's Spine animation. It
 * then pays out each fixed bonus one by one, either as a jackpot or as a coin value, with a
 * lightning effect flying to the total-win label. Finally it shows the total-win popup, followed
 * by any GRAND jackpots in the session result. Fixed symbols are hidden while each popup is up and
 * restored afterwards.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EvleRio;
using TalviVan.beyondoasis;
using Spine.Unity;
using LitJson;

namespace TalviVan.liondance
{
    public class LionDanceRespinSettlementPlayer : BeyondOasisRespinSettlementPlayer
    {
        public override IEnumerator Ani_ShowReSpin()
        {
            // On any respin but the last, only this stage ends. PlayRespinSettlementAnimation
            // still goes on to the one-by-one payout.
            if (!ThemeSession.Instance.IsLastRespin())
            {
                yield break;
            }
            
            LionDance.instance.ReMaining.gameObject.SetActive(false);
            yield return new WaitForSeconds(2);
            foreach (var bonus in LionDance.GetFixedList())
            {
                if (bonus!=null)
                {
                    // A new SpineAnimation component is added to each bonus on every call. The
                    // mask is removed and the draw order set before the symbol's animation is
                    // loaded.
                    SpineAnimation respinAnimation = bonus.Image.gameObject.AddComponent<SpineAnimation>();
                    respinAnimation.RemoveMask(true);
                    respinAnimation.AnimationOrder(true);
                    respinAnimation.InitAnimationObj(bonus.Item.symbol.AnimationName);
                    if (respinAnimation!=null)
                    {
                        respinAnimation.Play(2, 0, 1);
                    }
                }

            }
            yield return new WaitForSeconds(1);
        }
        protected override IEnumerator PlayRespinSettlementAnimation()
        {
            yield return StartCoroutine(Ani_ShowReSpin());

            // The cast throws InvalidCastException if spinResult is not a LionDanceSpinResult.
            yield return StartCoroutine(Ani_ShowReSpinOneByOne((LionDanceSpinResult)spinResult));
        }
        public virtual IEnumerator Ani_ShowReSpinOneByOne(LionDanceSpinResult result)
        {
            // jackpot_num walks JackpotWinList in the order jackpot symbols appear in the fixed
            // list. The list needs at least as many entries as there are jackpot symbols, or
            // indexing throws.
            int jackpot_num = 0;
            long total_coins = 0;
            // The AfterPlayEvent lambda captures this variable, not its value. The sound played is
            // whatever sound_name holds when that event fires.
            string sound_name = "onebyone_0";
            yield return new WaitForSeconds(0.5f);
            foreach (var bonus in BeyondOasis.GetFixedList())
            {
                int column = bonus.Column;
                Transform bonus_image = bonus.Image.transform.GetChild(0);
                // The symbol kind comes from the first child's name. For example, "x_JACKPOT_2"
                // splits to [x, JACKPOT, 2], and name[1] marks it as a jackpot. The name must
                // contain at least one underscore.
                string[] name = bonus_image.name.Split('_');
                //AddCoin
                long add_coins = 0;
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
                    // A plain bonus's value comes from its image via AddBonusCoins, and its sound
                    // is chosen from that amount.
                    add_coins = BeyondOasis.AddBonusCoins(bonus.Image.transform);
                    sound_name = GetLightningLinkSound(add_coins);
                }

                ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(bonus);
                if (symbolAnimation!=null)
                {
                    symbolAnimation.Play(2, 0, 1);
                }
                Vector3 endPos = BottomBarUIController.Instance.label_total_win.transform.position;
                Vector3 startPos = bonus.Image.transform.position;
                // Both effects share the same endpoints. The lightning plays the payout sound when
                // it finishes, and the loop waits for the pair before crediting.
                LightningAnimationSettlementData settlementeEffectData1 = new LightningAnimationSettlementData(LightningAnimationSettlementData.ParticleSettlementType.LightningEffect)
                {
                    StartPos = startPos,
                    EndPos=endPos,
                    AfterPlayEvent = (obj) =>
                    {
                        SlotsSoundPlayer.Instance.Play(sound_name);
                    },
                };
                LightningAnimationSettlementData settlementeEffectData2 = new LightningAnimationSettlementData(LightningAnimationSettlementData.ParticleSettlementType.BurstEffect)
                {
                    StartPos = startPos,
                    EndPos=endPos,
                };
                yield return LightningLinkThemeUtility.PlayLightLink(settlementeEffectData1, settlementeEffectData2);
                // The label counts up over 0.3 s, matching the wait below. total_coins accumulates
                // for the final popup.
                BottomBarUIController.Instance.total_win_coins.AddCoins(add_coins, 0.3f);
                total_coins += add_coins;
                yield return new WaitForSeconds(0.3f);
            }
            yield return StartCoroutine(ShowTotalWinPanel(total_coins, result));
        }
        IEnumerator ShowTotalWinPanel(long total_coins, LionDanceSpinResult result)
        {
            // ShowTotalWin is not awaited. This coroutine instead waits for isShowTotalWin, which
            // ShowTotalWin sets true, to return to false.
            StartCoroutine(ShowTotalWin(total_coins));
            LionDance.instance.SetFixedActive(false);
            yield return new WaitUntil(() => { return isShowTotalWin == false; });
            LionDance.instance.SetFixedActive(true);
            // GRAND jackpots from the session result are shown only after the total-win popup
            // closes. Each is added to the label over 1 s.
            if (ThemeSession.Instance.SpinResultList != null)
            {
                foreach (var jackpot in ThemeSession.Instance.SpinResultList.jackpotWinList)
                {
                    if (jackpot.jackpotType == JackpotType.GRAND)
                    {
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(ShowJackpot(result,jackpot.jackpotType,jackpot));
                        BottomBarUIController.Instance.total_win_coins.AddCoins((long)jackpot.coins, 1f);
                    }
                }
            }
        }
        /// <summary>
        /// Credits the user before the jackpot scene appears. It adds a controller of the default
        /// slots classes' jackpot type and waits until that controller's isShow clears. Only a
        /// GRAND jackpot sets IsSettlementFinished.
        /// </summary>
        protected virtual IEnumerator ShowJackpot(LionDanceSpinResult spinResult, JackpotType type, JackpotWin jackpotResult)
        {
            UserData.user.AddCoins(jackpotResult.coins);
                JackPotPlayingController jackpotShow = gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;
            jackpotShow.SetJackPotData(jackpotResult.coins, jackpotResult.jackpotType, spinResult);
            jackpotShow.ShowJackPotScene();
            LionDance.instance.SetFixedActive(false);
            yield return new WaitUntil(() => { return jackpotShow.isShow == false; });
            LionDance.instance.SetFixedActive(true);
            yield return new WaitForSeconds(0.3f);
            if (type == JackpotType.GRAND)
            {
                IsSettlementFinished = true;
            }
            yield break;
        }


        /// <summary>
        /// Raises isShowTotalWin, pops up the elect_feature_win prefab under TopView with the total
        /// on label_win, and hands the popup to OnCollectButtonClick. It then resets the reel
        /// container and destroys item_tiao_1 if it is found under TopView.
        /// </summary>
        protected override IEnumerator ShowTotalWin(long total_coins)
        {
            isShowTotalWin = true;
            GameObject total_win = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/elect_feature_win"), PlayBarUIController.Instance.TopView.transform);
            Transform bg = TranformHelper.FindTransformWithName(total_win.transform, "bg");
            SlotsSoundPlayer.Instance.Play("lightning_collect");
            PritaTra.PopupEffect popupEffect = bg.gameObject.AddComponent<PritaTra.PopupEffect>();
            popupEffect.SetCoins(total_coins, "label_win", true);
            popupEffect.Popup();

            Button collect = TranformHelper.FindTransformWithName(total_win.transform, "collect").GetComponent<Button>();
            collect.onClick.AddListener(() => { OnCollectButtonClick(total_win, popupEffect); });

            Transform tiao_1 = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.TopView.transform, "item_tiao_1");
            RotationController.Instance.ReSetContainer();
            if (tiao_1 != null)
            {
                Destroy(tiao_1.gameObject);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

}
