/*
 * Plays the SheDevil respin intro when a respin is hit. Music stops, the base hit animation plays
 * and the spin button is disabled. Then the fire background starts and a respin banner pops in,
 * with a light sweeping across it for 2 seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan.shedevil
{
    
    public class SheDevilRespinHitPlayer : RespinHitPlayer
    {
        /// <summary>
        /// The three timing overrides all return this field, so the minimum, maximum and animation
        /// times are equal.
        /// </summary>
        float ANIMATION_TIME;
        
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
        public override IEnumerator Play()
        {
            if (!IsReady())
            {
                yield break;
            }
            SlotsMusicPlayer.Instance.Stop();
            yield return base.Play();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            GameObject BackGround = GameObject.Find("BackGround");
            yield return StartCoroutine(ShowRespinImage(spinResult, BackGround));
        }
        IEnumerator ShowRespinImage(SpinResult result, GameObject BackGround)
        {
            ((SheDevilPlayBarUIController)PlayBarUIController.Instance).ShowBGFire();
            Image respinTextImage = CreateImage("respinTextImage", BackGround.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower()+"/base/respin");
            // A Y scale of 0 grows to 1 in 0.2 seconds, so the banner opens vertically.
            respinTextImage.gameObject.transform.localScale = new Vector3(1, 0, 1);
            iTween.ScaleTo(respinTextImage.gameObject, new Vector3(1, 1, 1), 0.2f);
            var light = CreateImage("respinImageLight",respinTextImage.transform,new Vector3(0,0,0),ThemeListBtnManager.theme.GetResourceName().ToLower()+"/base/light");
            // The light is a child of the banner. Its local x runs from -750 to 1220 over 1
            // second, and it is destroyed with the banner.
            light.transform.localPosition = new Vector3(-750, 65, 0);
            iTween.MoveTo(light.gameObject, iTween.Hash("position", new Vector3(1220, 65, 0), "islocal", true, "time", 1f, "easetype","easeInOutCubic"));
            // Scaled time; the banner is removed 2 seconds after it appears.
            yield return new WaitForSeconds(2f);
            Destroy(respinTextImage.gameObject);
        }
        private Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            Image image = GameObject.Instantiate<Image> (SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite (spritePath);
            image.SetNativeSize ();
            return image;
        }
    }
}
