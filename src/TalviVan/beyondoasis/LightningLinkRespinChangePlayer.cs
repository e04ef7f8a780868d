/*
 * Plays the switch into the respin feature once the session reports a respin hit. It masks every
 * reel item, then runs three phases in order. The first queues the hold-spin panel growing in, the
 * switch effect with its sound, and the panel shrinking out. The second starts the respin music.
 * The third plays the respin-count reset effect over the remaining-spins text, followed by a reset
 * sound. Both the minimum and maximum play times are 5.
 */
using Common;
using EvleRio;
using TalviVan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.beyondoasis
{
    [AddComponentMenu("")]
    public class LightningLinkRespinChangePlayer : RespinChangePlayer
    {
        protected override float MIN_PLAYING_TIME => 5;
        protected override float MAX_PLAYING_TIME => 5;
        protected override void PlayAnimation()
        {
            DrawItemMask();
            StartCoroutine(PlaySwitchProcess());
        }
        protected override bool IsReady()
        {
            // Readiness depends only on the session's respin-hit flag.
            if (ThemeSession.Instance.IsHitRespin())
            {
                return true;
            }
            return false;
        }
        protected virtual void DrawItemMask()
        {
            string itemMaskPath = LightningLinkPlayingScene.Instance.CurThemeUtility.ItemMaskPath;
            #region 下面的都是遮罩
            // Walks every configured column and skips those with no item list. The base per-item
            // hook draws nothing.
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                var images = RotationController.Instance.GetItemImageList(i);
                if (images == null)
                {
                    continue;
                }
                foreach (var item in images)
                {
                    DrawEachItemMask(item, itemMaskPath);
                }
            }
            #endregion
        }
        protected virtual void DrawEachItemMask(ItemImage item, string itemMaskPath)
        {

        }

        protected IEnumerator PlaySwitchProcess()
        {//开始播转场了 
            yield return PlayProcess_BeforProcess();
            yield return PlayProcess_Processing();
            yield return PlayProcess_AfterProcess();
        }

        protected virtual IEnumerator PlayProcess_BeforProcess()
        {
            GameObject fabInstanc = null;
            // The after event records the shared panel that the grow step created, so it can be
            // cleaned up when the whole sequence ends.
            LightningAnimationSwitchRespinData animation1 = new LightningAnimationSwitchRespinData(LightningAnimationSwitchRespinData.SwitchRespinType.scale_hold_spin_feature1)
            {
                AfterPlayEvent = obj =>
                {
                    fabInstanc = LightningAnimationSwitchRespinData.CurHoldSpinFeatureFabInstance;
                }
            };
            LightningAnimationSwitchRespinData animation2 = new LightningAnimationSwitchRespinData(LightningAnimationSwitchRespinData.SwitchRespinType.play_switch_respin_effect)
            {
                BeforPlayEvent = obj =>
                {
                    // The trigger sound fires just before the switch effect starts.
                    SlotsSoundPlayer.Instance.Play("feature_trigger");
                }
            };
            // Reuses the panel from the first step and shrinks it out. Its own after-callback
            // destroys the panel and clears the static field.
            LightningAnimationSwitchRespinData animation3 = new LightningAnimationSwitchRespinData(LightningAnimationSwitchRespinData.SwitchRespinType.scale_hold_spin_feature2);

            yield return LightningLinkThemeUtility.PlayLightLink
            (
                animation1, animation2, animation3
            );
            // Removes the captured panel if it still exists once all three steps have finished.
            if (fabInstanc != null)
            {
                DestroyImmediate(fabInstanc);
                fabInstanc = null;
            }
        }

        protected virtual IEnumerator PlayProcess_Processing()
        {
            SlotsMusicPlayer.Instance.PlaySpecialBGM("respin");
            yield break;
        }

        protected virtual IEnumerator PlayProcess_AfterProcess()
        {
            // `PlayPos` is read from the remaining-spins text when this phase runs. The reset
            // sound plays only after the effect's lifetime has elapsed.
            yield return LightningLinkThemeUtility.PlayLightLink(
                new LightningAnimationResetReSpinCountData
                {
                    PlayPos = BeyondOasis.instance.remaining_text.transform.position,
                    AfterPlayEvent = obj =>
                    {
                        SlotsSoundPlayer.Instance.Play("respin_reset");
                    }
                }
            );
        }
    }
}
