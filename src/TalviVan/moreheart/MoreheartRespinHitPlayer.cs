/*
 * Plays the respin hit sequence. Play stops the music, disables the spin button and runs the base
 * player, then waits until the player clicks the start button on a popup. The popup appears after
 * the 3 s heartbeat that PlayAnimation starts. Clicking start marks the sequence finished, closes
 * the popup through Stop and asks the play bar to create the remaining-spins counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartRespinHitPlayer : RespinHitPlayer
    {
        protected const float ANIMATION_TIME = 3;
        protected GameObject respinStart;
        protected Transform respinFrame;
        /// <summary>
        /// This field is assigned only in GetAllBonus, and the start button's callback relies on
        /// it.
        /// </summary>
        protected MoreHeartPlayBarUIController playBarCtrl;
        /// <summary>
        /// Play does not return until this is set by the start button.
        /// </summary>
        protected bool IsFinished;
        public MoreHeartRespinHitPlayer()
        {
        }
        protected override float GetMinimumPlayingTime()
        {
            return ANIMATION_TIME;
        }
        protected override float GetMaximumPlayingTime()
        {
            return ANIMATION_TIME;
        }
        protected override float GetAnimationTime()
        {
            return ANIMATION_TIME;
        }
        protected override bool IsReady()
        {
            return ThemeSession.Instance.IsHitRespin();
        }
        /// <summary>
        /// Supplies the play bar's fixed bonus list to the base player and caches the controller
        /// for later use.
        /// </summary>
        protected override List<ItemImage> GetAllBonus()
        {
            playBarCtrl = (MoreHeartPlayBarUIController)PlayBarUIController.Instance;
            return playBarCtrl.BonusList;
        }
        public override IEnumerator Play()
        {
            if (!IsReady())
            {
                yield break;
            }
            SlotsMusicPlayer.Instance.Stop();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            IsFinished = false;
            yield return base.Play();
            // If the popup has no start button, nothing sets IsFinished, so this wait never ends.
            yield return new WaitUntil(() => IsFinished);
        }
        protected override void PlayAnimation()
        {
            base.PlayAnimation();
            StartCoroutine(OnSwitchRespinStart());
        }
        protected virtual IEnumerator OnSwitchRespinStart()
        {
            SlotsSoundPlayer.Instance.Play(@"heartbeat");
            yield return new WaitForSeconds(ANIMATION_TIME);
            var res = SlotsResourcesLoader.GetGameObject($"{EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()}__prefabs__respinstart");
            respinStart = GameObject.Instantiate(res, PlayBarUIController.Instance.TopView);
            SlotsSoundPlayer.Instance.Play(@"respin_start", respinStart);
            respinFrame = TranformHelper.FindTransformWithName(respinStart.transform, "frame");
            // The frame starts flattened to zero height and grows to full height over 0.5 s,
            // scaled by the horizontal screen factor.
            respinFrame.transform.localScale = new Vector3(1, 0, 1);
            iTween.ScaleTo(respinFrame.gameObject, new Vector3(1, 1, 1) * DynamicAdaptation.GetScalePercentageX(transform), 0.5f);

            var start_button = TranformHelper.FindTransformWithName(respinFrame.transform, "start").GetComponent<Button>();
            if (start_button != null)
            {
                start_button.onClick.AddListener(() =>
                {
                    IsFinished = true;
                    Stop();
                    // spinResult here is the base player's field and is cast to the theme's result
                    // type to read Bonus_Count.
                    playBarCtrl.CreatReMaining((MoreHeartSpinResult)spinResult);
                });
            }            
        }
        
        public override void Stop()
        {
            // Collapses the frame back to zero height and destroys the popup after the same 0.5 s.
            if (respinStart != null)
            {
                iTween.ScaleTo(respinFrame.gameObject, new Vector3(1, 0, 1), 0.5f);
                Destroy(respinStart.gameObject, 0.5f);
            }
            base.Stop();

        }

        Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            Image image = GameObject.Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }
    }
}
