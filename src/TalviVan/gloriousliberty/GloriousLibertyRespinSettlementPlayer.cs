/*
 * Plays the end of a respin round: once the last respin is reached, it animates every held bonus
 * symbol, adds up what each one pays, shows the settlement popup and then ends the respin. Play
 * drives the whole sequence as one coroutine and reads the held bonuses from the theme's play bar
 * controller. Bonuses listed in BonusList_TOTALBET pay the coin value printed on their label, read
 * back by AddBonusCoins. Every other bonus is treated as a jackpot: its type comes from a child
 * image name and its coins from the spin result's JackpotWinList. The summed coins go to
 * SettlementPop, and EndRespin is only called after the player has closed that popup.
 */
using System.Collections;
using System.Collections.Generic;
using PritaTra;
using TalviVan.beyondoasis;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
    public class GloriousLibertyRespinSettlementPlayer : RespinSettlementPlayer
    {
        public GloriousLibertyRespinSettlementPlayer() : base()
        {
        }

        /// <summary>
        /// Settlement only runs on the last respin, so Play does nothing on earlier respins.
        /// </summary>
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

            // The spin button is disabled for the whole sequence, which can include several waits
            // for player input.
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            SlotsSoundPlayer.Instance.Play(GetSoundName());

            var playBarCtrl = (GloriousLibertyPlayBarUIController)PlayBarUIController.Instance;
            var BonusList_TOTALBET = playBarCtrl.BonusList_TOTALBET;

            SlotsSoundPlayer.Instance.Play("bonus_collect");
            // The first pass starts the settlement animation on every held bonus at the same time,
            // and one wait of 1 second covers all of them.
            foreach (var bonus in playBarCtrl.BonusList)
            {
                var symbolAnimation = SymbolAnimationBuilder.BuildSpineAnimation(bonus.Image, "bonus_settlement");
                symbolAnimation.RemoveMask(true);
                symbolAnimation.Play(1f, 0, 1);
            }
            
            playBarCtrl.DestroyDark();
            
            yield return new WaitForSeconds(1f);
            
            long respin_win_coin = 0;
            // The second pass handles one bonus at a time. A total-bet bonus costs only the 0.7
            // second pause at the end of the loop. A jackpot bonus waits 1 second, then for the
            // jackpot scene, then 0.5 seconds, before that same pause.
            foreach (var bonus in playBarCtrl.BonusList)
            {
                var symbolAnimation = SymbolAnimationBuilder.BuildSpineAnimation(bonus.Image, "bonus_one_by_one");
                symbolAnimation.RemoveMask(true);
                symbolAnimation.Play(1f, 0, 1);
                
                if (BonusList_TOTALBET.Contains(bonus))
                {
                    // ShowCollectPar is started and not awaited, so the particle flight runs
                    // alongside the next bonuses.
                    StartCoroutine(ShowCollectPar(bonus.Image));
                    SlotsSoundPlayer.Instance.Play("bonus_collect");
                    
                    var win_coin = AddBonusCoins(bonus.Image.transform);
                    if (win_coin != 0)
                    {
                        respin_win_coin += win_coin;
                    }
                }else
                {
                    yield return new WaitForSeconds(1f);
                    // GetComponentsInChildren also returns the Image on the root object, so index
                    // 1 is the first child image, which is the jackpot image named by the rotation
                    // unit. The text after the last underscore, upper-cased, must name a
                    // JackpotType member, or Enum.Parse throws.
                    var str = bonus.Image.GetComponentsInChildren<Image>()[1].name.Split('_');
                    JackpotType Jtype = (JackpotType)System.Enum.Parse(typeof(JackpotType), str[str.Length - 1].ToUpper());
                    // A zero result means no jackpot win of that type was found. ShowJackpot then
                    // returns at once and nothing is added.
                    long jackpot_coins = GetJackpotCoins((GloriousLibertySpinResult) spinResult, Jtype);
                    yield return StartCoroutine(ShowJackpot((GloriousLibertySpinResult) spinResult, jackpot_coins, Jtype));
                    yield return new WaitForSeconds(0.5f);
                    
                    if (jackpot_coins != 0)
                    {
                        respin_win_coin += jackpot_coins;
                    }
                }
                yield return new WaitForSeconds(0.7f);    
            }

            yield return StartCoroutine(SettlementPop(respin_win_coin));
            
            playBarCtrl.EndRespin();
        }
        
        /// <summary>
        /// Moves a line particle from the bonus to the total-win label in 0.3 seconds, destroys it,
        /// and then leaves a burst particle playing on the label.
        /// </summary>
        private IEnumerator ShowCollectPar(Image image)
        {
            GameObject collect_line = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__particle__collect_line");
            ParticleSystem ptc_line = ParticleManager.AddParticle(collect_line,image.transform);
            ptc_line.Play();

            iTween.MoveTo(ptc_line.gameObject,BottomBarUIController.Instance.label_total_win.transform.position,0.3f);
            yield return new WaitForSeconds(0.3f);
            Object.DestroyImmediate(ptc_line.gameObject);
            
            GameObject collect_win = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__particle__collect_win");
            ParticleSystem ptc_win = ParticleManager.AddParticle(collect_win,BottomBarUIController.Instance.label_total_win.transform);
            ptc_win.Play();
        }
        

        /// <summary>
        /// Instantiates the respin-end popup under the play bar's top view, shows the total on it
        /// and holds the coroutine until its "collect" button is clicked. The clicked button is
        /// disabled so it can't fire twice, and the popup is destroyed 0.5 seconds after the click.
        /// </summary>
        protected virtual IEnumerator SettlementPop(long respin_win_coin)
        {
            bool IsFinished = false;
            var go = SlotsResourcesLoader.GetGameObject(string.Format("{0}/prefabs/respinend", EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()));
            var respinEnd = Object.Instantiate<GameObject>(go,PlayBarUIController.Instance.TopView);
            var popupEffect = respinEnd.AddComponent<PopupEffect>();
            popupEffect.SetCoins(respin_win_coin, "win_coins", true);
            popupEffect.Popup();
            SlotsSoundPlayer.Instance.Play("respin_end", respinEnd);
            var start_button = TranformHelper.FindTransformWithName(respinEnd.transform, "collect").GetComponent<Button>();
            if (start_button != null)
            {
                start_button.onClick.AddListener(() =>
                {
                    BaseSoundPlayer.Instance.PlayButtonClick();
                    IsFinished = true;
                    popupEffect.CollectOnClick();
                    start_button.enabled = false; 
                });
            }

            yield return new WaitUntil(() => { return IsFinished; });
            yield return new WaitForSeconds(0.5f);
            GameObject.Destroy(respinEnd);
        }
        
        /// <summary>
        /// Returns the coins of the first jackpot win whose type matches, or 0 if none matches. The
        /// result list only fills this list on the last spin of a response, so earlier results
        /// always give 0.
        /// </summary>
        private long GetJackpotCoins(GloriousLibertySpinResult spinResult,JackpotType type)
        {
            long coin = 0;
            foreach (var jackpotWin in spinResult.JackpotWinList)
            {
                if(type == jackpotWin.jackpotType)
                {
                    coin = jackpotWin.coins;
                    break;
                }
            }
            return coin;
        }

        /// <summary>
        /// Reads the coin value back from the abbreviated label, for example "1.5K" gives 1500 and
        /// "2M" gives 2000000. Text with no suffix is read as a whole number, 0 if it is not one. The
        /// value goes through a float, so large labels can lose precision.
        /// </summary>
        private long AddBonusCoins(Transform bonus_tf)
        {
            // The suffixes are checked in the order K, M, B, T, and only the first one found is
            // removed and applied. The value is also added to the total-win counter over 0.5
            // seconds.
            Text bonus_text = bonus_tf.GetComponentInChildren<Text>();
            string betstr = bonus_text.text;
            long coins = 0;
            if (betstr.Contains("K"))
            {
                coins = (long) (float.Parse(betstr.Remove(betstr.LastIndexOf('K'), 1)) * 1000);
            }
            else if (betstr.Contains("M"))
            {
                coins = (long) (float.Parse(betstr.Remove(betstr.LastIndexOf('M'), 1)) * 1000000);
            }
            else if (betstr.Contains("B"))
            {
                coins = (long) (float.Parse(betstr.Remove(betstr.LastIndexOf('B'), 1)) * 1000000000);
            }
            else if (betstr.Contains("T"))
            {
                coins = (long) (float.Parse(betstr.Remove(betstr.LastIndexOf('T'), 1)) * 1000000000000);
            }
            else
            {
                long.TryParse(betstr, out coins);
            }
            
            AddTotalWinCoins.Instance.AddCoins(coins, 0.5f);

            return coins;
        }
        
        
        /// <summary>
        /// Adds the theme's jackpot playing controller, the type chosen by SlotsClasses, to this
        /// object and waits until its isShow flag goes false, then pauses a further 0.3 seconds.
        /// </summary>
        private IEnumerator ShowJackpot(GloriousLibertySpinResult spinResult,long coins,JackpotType type){
            
            if (coins == 0)
            {
                yield break;
            }
            var jackpotShow = gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;
            jackpotShow.SetJackPotData(coins, type, spinResult);
            jackpotShow.ShowJackPotScene();
            yield return new WaitUntil(() =>
            {
                return !jackpotShow.isShow;
            });
            
            yield return new WaitForSeconds(0.3f);
        }
    }
}
