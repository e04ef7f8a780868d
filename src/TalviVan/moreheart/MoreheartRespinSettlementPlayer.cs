/*
 * Settles a finished respin on its last spin. Every fixed bonus first plays its settlement
 * animation. Then, in BonusList order, total-bet bonuses add their label value to the total win,
 * and jackpot bonuses look up their prize and may show the jackpot scene. The combined sum is
 * shown in a collect popup. After the player collects, the respin line images are removed and the
 * play bar's EndRespin clears all respin state.
 */
using EvleRio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartRespinSettlementPlayer : RespinSettlementPlayer
    {
        public MoreHeartRespinSettlementPlayer()
        {
        }
        protected override bool IsReady()
        {
            return ThemeSession.Instance.IsLastRespin();
        }

        public override IEnumerator Play()
        {
            if (!IsReady())
            {
                yield break;
            }
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            SlotsSoundPlayer.Instance.Play(GetSoundName());
            MoreHeartPlayBarUIController playBarCtrl = (MoreHeartPlayBarUIController)PlayBarUIController.Instance;
            // Any bonus not in the total-bet list is treated as a jackpot bonus.
            List<ItemImage> BonusList_TOTALBET = playBarCtrl.BonusList_TOTALBET;
            foreach (ItemImage item in playBarCtrl.BonusList)
            {
                if (BonusList_TOTALBET.Contains(item))
                {
                    PlayTotalBetBonusAnimation(item,true);
                }
                else
                {
                    PlayJackpotBonusAnimation(item,true);
                }
            }
            // Uses real time, so this pause is not affected by Time.timeScale.
            yield return new WaitForSecondsRealtime(1.5f);

            long respin_win_coin = 0;
            foreach (ItemImage bonus in playBarCtrl.BonusList)
            {
                if (BonusList_TOTALBET.Contains(bonus))
                {
                    SlotsSoundPlayer.Instance.Play("bonus_collect");
                    PlayTotalBetBonusAnimation(bonus, false);
                    StartCoroutine(Bonus_Ptc_OneByOne(bonus));
                    // The coins come from the bonus's own label text, not from the spin result.
                    long coins = AddBonusCoins(bonus.Image.transform);
                    if (coins != 0)
                    {
                        respin_win_coin += coins;
                    }
                }
                else
                {
                    PlayJackpotBonusAnimation(bonus, false);
                    yield return new WaitForSeconds(0.5f);
                    // Reads the second Image under the bonus. The text after the last underscore
                    // in its name, upper-cased, must match a JackpotType member, or Enum.Parse
                    // throws.
                    string[] tmps = bonus.Image.GetComponentsInChildren<Image>()[1].name.Split('_');
                    JackpotType Jtype = (JackpotType)Enum.Parse(typeof(JackpotType), tmps[tmps.Length - 1].ToUpper());
                    long jackpot_coins = GetJackpotCoins((MoreHeartSpinResult)spinResult, Jtype);
                    yield return StartCoroutine(ShowJackpot((MoreHeartSpinResult)spinResult, jackpot_coins, Jtype));
                    if (jackpot_coins != 0)
                    {
                        respin_win_coin += jackpot_coins;
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
 
            // The lines exist only outside free spin, matching the change player that created
            // them, and the object returns to sibling index 2.
            if (!ThemeSession.Instance.IsFreeSpin())
            {
                Transform Itemline = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel, "Item_Line");
                DestroyChildren(Itemline);
                Itemline.SetSiblingIndex(2);
            }
            yield return StartCoroutine(SettlementPop(respin_win_coin));
            // This runs only after the popup is collected, so the fixed bonuses stay visible
            // behind it.
            playBarCtrl.EndRespin();
        }
        
        /// <summary>
        /// A collect particle flies from the bonus to the total-win label in 0.3 s and is destroyed
        /// there, then a second particle plays on the label.
        /// </summary>
        protected virtual IEnumerator Bonus_Ptc_OneByOne(ItemImage bonus)
        {
            GameObject prefab = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__particle__collect_line");
            ParticleSystem ptc = ParticleManager.AddParticle(prefab, bonus.Image.transform);
            ptc.Play();
            iTween.MoveTo(ptc.gameObject, BottomBarUIController.Instance.label_total_win.transform.position, 0.3f);
            yield return new WaitForSeconds(0.3f);
            GameObject.DestroyImmediate(ptc.gameObject);

            GameObject prefab2 = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__particle__collect_win");
            ParticleSystem ptc2 = ParticleManager.AddParticle(prefab2, BottomBarUIController.Instance.label_total_win.transform);
            ptc2.Play();
        }
        protected virtual IEnumerator SettlementPop(long respin_win_coin)
        {
            bool IsFinished = false;
            var respinend = SlotsResourcesLoader.GetGameObject($"{EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()}/prefabs/respinend");
            GameObject respinEnd = GameObject.Instantiate(respinend, PlayBarUIController.Instance.TopView);
            var popupEffect = respinEnd.AddComponent<PritaTra.PopupEffect>();
            popupEffect.SetCoins(respin_win_coin, "win_coins", true);
            popupEffect.Popup();
            SlotsSoundPlayer.Instance.Play("respin_end");
            var start_button = TranformHelper.FindTransformWithName(respinEnd.transform, "collect").GetComponent<Button>();
            if (start_button != null)
            {
                start_button.onClick.AddListener(() =>
                {
                    IsFinished = true;
                    popupEffect.CollectOnClick();
                    // Disabling the button stops a second click from collecting twice.
                    start_button.enabled = false;
                });
            }

            yield return new WaitUntil(() => IsFinished);
            yield return new WaitForSeconds(0.5f);
            GameObject.Destroy(respinEnd);
        }

        /// <summary>
        /// Destroys each child of the transform but not the transform itself; it does nothing if
        /// there are none.
        /// </summary>
        void DestroyChildren(Transform image)
        {
            Transform[] images = TranformHelper.FindChildrenNotItSelf(image, false);
            if (images != null && images.Length != 0)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    Destroy(images[i].gameObject);
                }
            }
        }

        protected virtual void PlayTotalBetBonusAnimation(ItemImage bonus,bool IsSettlement)
        {
            // The true flag selects the first-pass settlement animation, and false selects the
            // one-by-one collect animation. Column 2 in free spin uses the big variant.
            string frameName = IsSettlement ? "red_small_settlement" : "red_small_one_by_one";
            if (bonus.Column == 2 && ThemeSession.Instance.IsFreeSpin())
            {
                frameName = IsSettlement ? "red_big_settlement" : "red_big_one_by_one";
            }
            SpineAnimation settlement = SymbolAnimationBuilder.BuildSpineAnimation(bonus.Image, frameName, true);
            settlement.Play();
        }

        protected virtual void PlayJackpotBonusAnimation(ItemImage bonus, bool IsSettlement)
        {
            string frameName = IsSettlement ? "gold_small_settlement" : "gold_small_one_by_one";
            if (bonus.Column == 2 && ThemeSession.Instance.IsFreeSpin())
            {
                frameName = IsSettlement ? "gold_big_settlement" : "gold_big_one_by_one";
            }
            SpineAnimation settlement = SymbolAnimationBuilder.BuildSpineAnimation(bonus.Image, frameName, true);
            settlement.Play();
        }
        /// <summary>
        /// Returns the coins of the first JackpotWinList entry of that type, or 0 if none matches.
        /// </summary>
        private long GetJackpotCoins(MoreHeartSpinResult spinResult, JackpotType type)
        {
            long jackpot_win = 0;
            foreach (JackpotWin item in spinResult.JackpotWinList)
            {
                if (type == item.jackpotType)
                {
                    jackpot_win = item.coins;
                    break;
                }
            }
            return jackpot_win;
        }
        private IEnumerator ShowJackpot(MoreHeartSpinResult spinResult, long coins, JackpotType type)
        {
            // A zero prize skips the jackpot scene, and the caller adds nothing to the total.
            if (coins == 0)
            {
                yield break;
            }   
                       
            JackPotPlayingController jackpotShow = this.gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;
            jackpotShow.SetJackPotData(coins, type, spinResult);
            jackpotShow.ShowJackPotScene();
            // Waits until the added controller reports that the scene is closed, then pauses 0.3 s
            // more.
            yield return new WaitUntil(() => { return !jackpotShow.isShow; });
            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Parses the label with suffixes checked in order K, M, B: the last suffix letter is
        /// removed and the rest is scaled. For example, "1.5K" gives 1.5 × 1000 = 1500 and "2M"
        /// gives 2,000,000. Plain text goes through long.TryParse, which leaves 0 when it fails.
        /// The value is also animated into the total win over 0.5 s.
        /// </summary>
        long AddBonusCoins(Transform bonus_tf)
        {
            Text text = bonus_tf.GetComponentInChildren<Text>();
            string str = text.text;
            long coins = 0;
            if (str.Contains("K"))
            {
                coins = (long)(float.Parse(str.Remove(str.LastIndexOf('K'), 1)) * 1000);
            }
            else if (str.Contains("M"))
            {
                coins = (long)(float.Parse(str.Remove(str.LastIndexOf('M'), 1)) * 1000000);
            }
            else if (str.Contains("B"))
            {
                coins = (long)(float.Parse(str.Remove(str.LastIndexOf('B'), 1)) * 1000000000);
            }
            else
            {
                long.TryParse(str, out coins);
            }
            AddTotalWinCoins.Instance.AddCoins(coins, 0.5f, 0);
            return coins;
        }

    }
}
