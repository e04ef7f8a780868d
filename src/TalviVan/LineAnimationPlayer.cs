/*
 * Plays the win-line highlight after a spin and keeps looping until stopped. SetSpinResult must be
 * called before Play, because Play returns at once while the line count is still zero. Each pass
 * of the loop does one of two things. It can animate every winning position at once, which happens
 * for multi-line small wins during free spins, auto play or respins. Otherwise it walks through
 * the lines one at a time, waiting 2.5 real-time seconds per display. Every animation started is
 * kept so Stop can halt it, clear the line text and remove the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan {
    public class LineAnimationPlayer : MonoBehaviour, IAnimationPlayer {
        protected Coroutine lineCoroutine;
        protected SpinResult spinResult;
        /// <summary>
        /// Set only by SetSpinResult and read by IsReady and the grouped-or-single choice.
        /// </summary>
        protected int HitLineCount;

        /// <summary>
        /// Checked only between passes; Stop clears it to end the loop.
        /// </summary>
        private bool forever = true;

        /// <summary>
        /// Grows with every animation started on every pass until Stop stops and clears it.
        /// </summary>
        List<ISymbolAnimation> symbolAnimations = new List<ISymbolAnimation>();

        public void SetSpinResult(SpinResult spinResult) {
            this.spinResult = spinResult;
            // A scatter reward adds one to the count. For example, one hit line plus a scatter
            // reward gives 2, which passes the greater-than-one test for grouped display.
            if(this.spinResult.scatter_rewards > 0)
            {
                HitLineCount = spinResult.HitLines.Count + 1;
            }
            else
            {
                HitLineCount = spinResult.HitLines.Count;
            }
        }

        protected virtual bool IsReady() {
            // Also false when SetSpinResult was never called, since the field defaults to zero.
            if (HitLineCount == 0) {
                return false;
            }

            return true;
        }

        // Play behaviour
        public virtual IEnumerator Play() {
            if (!IsReady()) {
                yield break;
            }

            // Kept so Stop can end the loop with StopCoroutine.
            lineCoroutine = StartCoroutine(ShowHitLinesForever(spinResult));
            yield return lineCoroutine;
        }

        protected virtual IEnumerator ShowHitLinesForever(SpinResult spinResult) {
            forever = true;
            while (forever) {
                // Grouped display needs more than one line and a win no bigger than a small win.
                // Bigger wins, or a single line, always go one line at a time.
                if (HitLineCount > 1 && spinResult.WinType <= WinType.SMALL_WIN_60) {
                    // Even a qualifying multi-line small win falls through to one-by-one display
                    // outside free spins, auto play and respins; continue skips that call.
                    if (ThemeSession.Instance.IsFreeSpin() || UILogicController.Instance.GetAutoStatus() || ThemeSession.Instance.HasReSpinLeft()) {
                        yield return StartCoroutine(ShowAllHitLine(this.spinResult));
                        continue;
                    }
                }
                yield return StartCoroutine(ShowHitLinesOneByOne(this.spinResult));
            }
        }

        // show one hit line at a time
        protected virtual IEnumerator ShowHitLinesOneByOne(SpinResult spinResult) {
            // The shown list can be longer than spinResult.HitLines, because any-position lines
            // are added and the whole list sorted.
            var HitLines = AddAnyPositionHitLine(spinResult.HitLines);
            // hit line animation
            for (int i = 0; i < HitLines.Count; i++) {
                yield return StartCoroutine(ShowOneHitLine(HitLines[i], spinResult));
            }
        }

        /// <summary>
        /// Positions shared by several lines appear more than once here; ShowAllHitLine removes the
        /// repeats.
        /// </summary>
        protected virtual List<Position> GetAllItemPosition() {
            var allPositions = new List<Position>();
            var allHitLines = GetAdjcentHitLines(spinResult);
            foreach (var hitLine in allHitLines) {
                allPositions.AddRange(hitLine.GetItems());
            }
            return allPositions;
        }

        protected virtual List<IHitLine> GetAdjcentHitLines(SpinResult spinResult) {
            var allHitLines = new List<IHitLine>();
            // In all-line mode the lines are used as they are; otherwise adjacent lines are merged
            // by AdjacentHitLine first.
            if (SlotsClasses.GetDefault().IsAllLine()) {
                allHitLines = spinResult.HitLines;
            } else {
                var adjacentHitlines = AdjacentHitLine.AggregateHitLines(spinResult.HitLines);
                foreach (var hitLine in adjacentHitlines) {
                    allHitLines.Add(hitLine);
                }
            }
            allHitLines = AddAnyPositionHitLine(allHitLines);
            return allHitLines;
        }

        /// <summary>
        /// Orders lines by IHitLine.CompareTo, so the display order follows that comparison rather
        /// than arrival order.
        /// </summary>
        static Comparison<IHitLine> hitLineComparison = delegate (IHitLine x, IHitLine y) {
            return x.CompareTo(y);
        };

        protected virtual List<IHitLine> AddAnyPositionHitLine(List<IHitLine> hitLines) {
            // Copies first so AddRange and Sort never change the caller's list, which can be
            // spinResult.HitLines itself.
            var HitLines = new List<IHitLine>(hitLines);
            var reels = new List<int>();
            // Only reel index 0 is passed to GetAnyPositionHitLine.
            reels.Add(0);
            // Reads the field spinResult, not a parameter, so SetSpinResult must already have run.
            HitLines.AddRange(SpinResultUtil.GetAnyPositionHitLine(spinResult, reels));
            HitLines.Sort(hitLineComparison);

            return HitLines;
        }

        protected virtual IEnumerator ShowAllHitLine(SpinResult spinResult) {
            // Each position is animated once even when several lines share it.
            var allPositions = AdjacentHitLine.DuplicateRemoval(GetAllItemPosition());
            foreach (var pos in allPositions) {
                // Both the symbol image and the multiplier image at a position get their own
                // animation; null images, or a null from the builder, are skipped.
                var itemImage = RotationController.Instance.GetItemImage(pos.Column, pos.Row);
                if (itemImage != null) {
                    var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                    if (symbolAnimation != null) {
                        symbolAnimations.Add(symbolAnimation);//stop
                        symbolAnimation.Play(2f, 0, 1);
                    }
                }
                var spImage = RotationController.Instance.GetMultiplierItemImage(pos.Column, pos.Row);
                if (spImage != null) {
                    var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(spImage);
                    if (symbolAnimation != null) {
                        symbolAnimations.Add(symbolAnimation);//stop
                        symbolAnimation.Play(2f, 0, 1);
                    }
                }
            }

            // No single line is being shown, so the line text is cleared.
            PlayBarUIController.Instance.SetLineText(null);
            // Real-time wait, so the pace does not change with Time.timeScale.
            yield return new WaitForSecondsRealtime(2.5f);
        }

        protected virtual IEnumerator ShowOneHitLine(IHitLine hitLine, SpinResult spinResult) {
            var hitLinePositions = hitLine.GetItems();
            var allPositions = AdjacentHitLine.DuplicateRemoval(new List<Position>(hitLinePositions));
            foreach (var pos in allPositions) {
                var itemImage = RotationController.Instance.GetItemImage(pos.Column, pos.Row);
                if (itemImage != null) {
                    var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                    if (symbolAnimation != null) {
                        symbolAnimations.Add(symbolAnimation);//stop
                        symbolAnimation.Play(2f, 0, 1);
                    }
                }
                var spImage = RotationController.Instance.GetMultiplierItemImage(pos.Column, pos.Row);
                if (spImage != null) {
                    var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(spImage);
                    if (symbolAnimation != null) {
                        symbolAnimations.Add(symbolAnimation);//stop
                        symbolAnimation.Play(2f, 0, 1);
                    }
                }
            }
            // This line's text stays on the play bar for the wait below.
            PlayBarUIController.Instance.SetLineText(hitLine);
            yield return new WaitForSecondsRealtime(2.5f);
        }

        public virtual void Stop() {
            // Unity's overloaded equality treats a destroyed component as null, so a second Stop
            // after Destroy returns here.
            if(this == null)
            {
                return;
            }
            forever = false;
            foreach (var animation in symbolAnimations) {
                if (animation != null) {
                    animation.Stop();
                }
            }
            // Clearing lets a later pass start with an empty list instead of stopping old
            // animations again.
            symbolAnimations.Clear();
            if (lineCoroutine != null) {
                StopCoroutine(lineCoroutine);
                lineCoroutine = null;
            }
            PlayBarUIController.Instance.SetLineText(null);
            // Removes only this component, not its GameObject, so the player cannot be reused
            // after Stop.
            Destroy(this);
        }
    }
}
