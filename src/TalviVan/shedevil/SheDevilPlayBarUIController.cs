/*
 * Shows a flickering fire background for SheDevil. ShowBGFire puts an image behind the other
 * BackGround children and starts a coroutine that fades its alpha back and forth. StopBGFire ends
 * that coroutine and destroys the image.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil
{
    public class SheDevilPlayBarUIController : PlayBarUIController
    {
        /// <summary>
        /// Casts the shared instance; the result is null when the scene's play bar is not a
        /// SheDevilPlayBarUIController.
        /// </summary>
        public new static SheDevilPlayBarUIController Instance
        {
            get { return (PlayBarUIController.Instance as SheDevilPlayBarUIController); }
        }
        Image bg_Fire = null;
        IEnumerator enu_Fire;
        public void ShowBGFire()
        {
            GameObject BackGround = GameObject.Find("BackGround");
            bg_Fire = CreateImage("BG_Fire", BackGround.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower()+"/base/bg_fire");
            bg_Fire.transform.SetAsFirstSibling();
            enu_Fire = ShowBg_Fire(bg_Fire);
            StartCoroutine(enu_Fire);

        }
        public void StopBGFire()
        {
            // Has no effect unless a flicker is running, so calling it twice or before ShowBGFire
            // does nothing.
            if (enu_Fire != null)
            {
                StopCoroutine(enu_Fire);
                enu_Fire = null;
                Destroy(bg_Fire.gameObject);
            }
        }
        private Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            Image image = GameObject.Instantiate<Image>(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }
        private IEnumerator ShowBg_Fire(Image bg_Fire)
        {
            Color bg_Fire_Color = bg_Fire.color;
            float color_A = bg_Fire_Color.a;
            Debug.Log("color_A : " + color_A);
            bool IsChangeClockwise = true;//顺时针
            while (true)
            {
                if (IsChangeClockwise)
                {
                    //递减
                    color_A -= 0.1f;
                }
                else
                {
                    color_A += 0.1f;
                }
                Color color = new Color(bg_Fire_Color.r, bg_Fire_Color.g, bg_Fire_Color.b, color_A);
                bg_Fire.color = color;
                // Alpha steps by 0.1 every 0.05 seconds and turns within 0.08 of 0 or 1. From
                // alpha 1 it goes 0.9, 0.8 and so on down to about 0, turns, then climbs back to
                // about 1. One full cycle takes 20 steps, or 1 second.
                if (Math.Abs(color_A) <= 0.08f || Math.Abs(color_A - 1) <= 0.08f)
                {
                    IsChangeClockwise = !IsChangeClockwise;
                }
                yield return new WaitForSeconds(0.05f);
                
            }
        }
    }
}
