/*
 * Plays the presentation after a spin as a fixed series of coroutine steps. Each step adds a
 * player component to this GameObject, with its type taken from SlotsClasses.GetDefault(). It
 * gives the player the SpinResult, waits for its Play coroutine and then calls its Stop. The
 * single instance is added on demand to UILogicController's GameObject, and OnDestroy clears it.
 * CurrentPlayer holds the step that is running, while the line and fast-cash players have their
 * own fields because they are not stopped at the end of their step.
 */
using EvleRio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class AnimationChain : MonoBehaviour
    {
        /// <summary>
        /// Stop() can set this to null while a step is still waiting on Play, so each step checks
        /// it again before calling Stop.
        /// </summary>
        protected IAnimationPlayer CurrentPlayer;
        /// <summary>
        /// This is kept apart from CurrentPlayer because the line animation runs alongside later
        /// steps.
        /// </summary>
        protected LineAnimationPlayer LinePlayer;
        protected FastcastWinPlayer _FastcastWinPlayer;

        /// <summary>
        /// This is set only through SetAnimationState and ResetAnimationState.
        /// </summary>
        public AnimationState animationState { get; private set; }

        protected static AnimationChain _instance;

        public static AnimationChain GetInstance()
        {
            if (_instance == null)
            {
                // SlotsClasses chooses the component type, so a theme can supply a subclass that
                // overrides the virtual steps.
                _instance = UILogicController.Instance.gameObject.AddComponent(SlotsClasses.GetDefault().GetAnimationChain()) as AnimationChain; ;
            }
            return _instance;
        }

        /// <summary>
        /// Every step except the line animation is awaited, so each one starts only after the one
        /// before it finishes.
        /// </summary>
        public virtual IEnumerator Play(SpinResult spinResult)
        {
            yield return StartCoroutine(Ani_VipJackpotWin(spinResult));
            Debug.Log("1主题特殊feature展示");
            yield return StartCoroutine(Ani_SpecialFeature(spinResult));
            yield return StartCoroutine(Ani_FastcashWinFeature(spinResult));
            yield return StartCoroutine(Ani_FreeSpinNontification(spinResult));
            yield return StartCoroutine(Ani_ThemeJackPotWins(spinResult));
            yield return StartCoroutine(Ani_SpecialHitLineItems(spinResult));
            // This step is not awaited. The line animation plays while the win and respin steps
            // run, and LinePlayer stays set until Stop() or a free-spin step stops it.
            StartCoroutine(Ani_HitLineAnimation(spinResult));
            Debug.Log("赢钱展示");
            yield return StartCoroutine(Ani_SlotsWinAnimation(spinResult));
            yield return StartCoroutine(Ani_RespinHitAnimation(spinResult));
            yield return StartCoroutine(Ani_RespinChangeAnimation(spinResult));
            yield return StartCoroutine(Ani_RespinSettlementAnimation(spinResult));
        }

        /// <summary>
        /// Each player is stopped and its field cleared, so a second call does nothing. A step
        /// still waiting on Play sees the null and skips its own Stop.
        /// </summary>
        public virtual void Stop()
        {
            if (CurrentPlayer != null)
            {
                CurrentPlayer.Stop();
                CurrentPlayer = null;
            }

            if (LinePlayer != null)
            {
                LinePlayer.Stop();
                LinePlayer = null;
            }

            if (_FastcastWinPlayer != null)
            {
                _FastcastWinPlayer.Stop();
                _FastcastWinPlayer = null;
            }
        }
        public void SetAnimationState(AnimationState animationState)
        {
            this.animationState = animationState;
        }
        public void ResetAnimationState()
        {
            animationState = AnimationState.None;
        }

        #region slots Animation

        protected virtual IEnumerator Ani_VipJackpotWin(SpinResult spinResult)
        {
            if (spinResult.VipJackpotWin != null)
            {
                BaseFeaturePlayer player = gameObject.AddComponent<VipJackpotPlayer>() as BaseFeaturePlayer;
                player.SetSpinResult(spinResult);
                player.SetJackPotWin(spinResult.VipJackpotWin);
                CurrentPlayer = player;
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
            }
            else
            {
                // This waits one frame, so the step takes a frame even with no VIP jackpot. Steps
                // that end with yield break take no frame.
                yield return 0;
            }
        }

        protected virtual IEnumerator Ani_FastcashWinFeature(SpinResult spinResult)
        {
            // Unlike the other steps, this player is not stopped when Play returns. It stays
            // referenced until Stop().
            _FastcastWinPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetFastcashFeaturePlayer()) as FastcastWinPlayer;
            _FastcastWinPlayer.SetSpinResult(spinResult);
            yield return StartCoroutine(_FastcastWinPlayer.Play());
        }

        protected virtual IEnumerator Ani_SpecialFeature(SpinResult spinResult)
        {
            // The special-feature player runs on every spin, with no condition checked here.
            CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetSpecialFeaturePlayer()) as BaseFeaturePlayer;
            CurrentPlayer.SetSpinResult(spinResult);
            yield return StartCoroutine(CurrentPlayer.Play());
            if (CurrentPlayer != null)
            {
                CurrentPlayer.Stop();
            }
        }

        protected virtual IEnumerator Ani_FreeSpinNontification(SpinResult spinResult)
        {
            if (spinResult.HasFreeSpin())
            {
                // A line animation that is still running is stopped before the free-spin notice
                // plays.
                if (LinePlayer != null)
                {
                    LinePlayer.Stop();
                }
                Debug.Log("--------------" + spinResult.HasFreeSpin());
                CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetFreeSpinHitPlayer()) as BaseFeaturePlayer;
                CurrentPlayer.SetSpinResult(spinResult);
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
                Debug.Log("-------Finished-------" + spinResult.HasFreeSpin());
            }
            else
            {
                yield return 0;
            }
        }

        protected virtual IEnumerator Ani_FreeSpinChangeScene(SpinResult spinResult)
        {
            // This runs when either the free-spin count or the free-spin choice is nonzero, and
            // otherwise ends at once.
            if (spinResult.FreeSpinCount != 0 || spinResult.ChooseFreeSpin != 0)
            {
                if (LinePlayer != null)
                {
                    LinePlayer.Stop();
                }

                CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetFreeSpinPanelPlayer()) as BaseFeaturePlayer;
                CurrentPlayer.SetSpinResult(spinResult);
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
            }
            else
            {
                yield break;
            }
        }


        protected virtual IEnumerator Ani_ThemeJackPotWins(SpinResult spinResult)
        {
            // A null list or an empty one ends the step without waiting a frame.
            if (spinResult.JackpotWinList != null)
            {
                // There is one player per jackpot, in list order. With two entries, the first
                // player plays, is stopped and its jackpot type is reset before the second begins.
                foreach (JackpotWin jackpotResult in spinResult.JackpotWinList)
                {
                    BaseFeaturePlayer player = gameObject.AddComponent(SlotsClasses.GetDefault().GetThemeJackpotPlayer()) as BaseFeaturePlayer;
                    player.SetSpinResult(spinResult);
                    player.SetJackPotWin(jackpotResult);
                    CurrentPlayer = player;
                    yield return StartCoroutine(CurrentPlayer.Play());
                    if (CurrentPlayer != null)
                    {
                        CurrentPlayer.Stop();
                    }
                    JackPotUIController.GetInstance().ResetJackpot(jackpotResult.jackpotType);
                }
            }
        }

        protected virtual IEnumerator Ani_SpecialHitLineItems(SpinResult spinResult)
        {
            CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetSpecialHitLineItemsPlayer()) as IAnimationPlayer;
            CurrentPlayer.SetSpinResult(spinResult);
            yield return StartCoroutine(CurrentPlayer.Play());
            if (CurrentPlayer != null)
            {
                CurrentPlayer.Stop();
            }
        }

        protected virtual IEnumerator Ani_HitLineAnimation(SpinResult spinResult)
        {
            LinePlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetLineAnimationPlayer()) as LineAnimationPlayer;
            LinePlayer.SetSpinResult(spinResult);
            yield return StartCoroutine(LinePlayer.Play());
            if (LinePlayer != null)
            {
                LinePlayer.Stop();
            }
        }

        protected virtual IEnumerator Ani_SlotsWinAnimation(SpinResult spinResult)
        {
            Debug.Log("Ani_SlotsWinAnimation 当前winratio：" + spinResult.WinType);

            WinType win_type = spinResult.WinType;

            // NOWIN skips this step. Types not listed below, apart from huge, mega and the four
            // big-win levels, fall back to the small-win player.
            if (win_type == WinType.NOWIN)
            {
                yield break;
            }
            else
            {
                if (win_type == WinType.HUGE_WIN)
                {
                    CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetHugeWinAnimationPlayer()) as IAnimationPlayer;
                }
                else if (win_type == WinType.MEGA_WIN)
                {
                    CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetMegaWinAnimationPlayer()) as IAnimationPlayer;
                }
                else if (win_type == WinType.BIG_WIN_100 || win_type == WinType.BIG_WIN_150 || win_type == WinType.BIG_WIN_200 || win_type == WinType.BIG_WIN_80)
                {
                    CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetBigWinAnimationPlayer()) as IAnimationPlayer;
                }
                else
                {
                    CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetSmallWinAnimationPlayer()) as IAnimationPlayer;
                }
                // Every type except NOWIN reaches this point with exactly one player. For example,
                // BIG_WIN_150 gets the big-win player and any unlisted type gets the small-win
                // player.
                CurrentPlayer.SetSpinResult(spinResult);
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
            }
        }

       
        protected virtual IEnumerator Ani_RespinHitAnimation(SpinResult spinResult)
        {
            {
                // This runs on every spin with no condition, as the respin change step does. Only
                // the settlement step below is gated.
                CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetRespinHitPlayer()) as BaseFeaturePlayer;
                CurrentPlayer.SetSpinResult(spinResult);
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
            }
        }

        //Respin变换
        protected virtual IEnumerator Ani_RespinChangeAnimation(SpinResult spinResult)
        {
            {
                CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetRespinChangePlayer()) as BaseFeaturePlayer;
                CurrentPlayer.SetSpinResult(spinResult);
                yield return StartCoroutine(CurrentPlayer.Play());
                if (CurrentPlayer != null)
                {
                    CurrentPlayer.Stop();
                }
            }
        }

        protected virtual IEnumerator Ani_RespinSettlementAnimation(SpinResult spinResult)
        {
            // Settlement plays only when ThemeSession reports the last respin.
            if (!ThemeSession.Instance.IsLastRespin())
            {
                yield break;
            }

            CurrentPlayer = gameObject.AddComponent(SlotsClasses.GetDefault().GetRespinSettlementPlayer()) as BaseFeaturePlayer;
            CurrentPlayer.SetSpinResult(spinResult);
            yield return StartCoroutine(CurrentPlayer.Play());
            if (CurrentPlayer != null)
            {
                CurrentPlayer.Stop();
            }
        }

        #endregion

        private void OnDestroy()
        {
            // Clearing the static lets GetInstance add a fresh component after this one is
            // destroyed.
            _instance = null;
        }
    }

}
