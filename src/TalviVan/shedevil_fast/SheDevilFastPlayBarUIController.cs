/*
 * Bottom play bar controller that also owns a pulsing fire background. ShowBGFire builds an image
 * under the scene's "BackGround" object, moves it behind its siblings and starts a coroutine that
 * swings its alpha down and up. StopBGFire stops that coroutine and destroys the image. The respin
 * hit player calls the show and the respin settlement player calls the stop, so the fire lasts
 * through a respin round.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 底部条UI控制器
    /// </summary>
    public class SheDevilFastPlayBarUIController : PlayBarUIController
    {
        /// <summary>
        /// Hides the base Instance and casts it; the cast yields null when the active play bar is a
        /// different subclass.
        /// </summary>
        public static new SheDevilFastPlayBarUIController Instance
        {
            get
            {
                return PlayBarUIController.Instance as SheDevilFastPlayBarUIController;
            }
        }
        /// <summary>
        /// bg_Fire and enu_Fire hold the current fire image and its coroutine; each ShowBGFire call
        /// overwrites both, so StopBGFire acts only on the latest pair.
        /// </summary>
        private Image bg_Fire;
        private IEnumerator enu_Fire;
        public void ShowBGFire()
        {
            var BackGround = GameObject.Find("BackGround");
            // The sprite path is the lower-cased theme resource name plus "/base/bg_fire".
            bg_Fire = CreateImage("BG_Fire", BackGround.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/bg_fire");
            // As first sibling, the image draws beneath the other children of BackGround.
            bg_Fire.transform.SetAsFirstSibling();
            enu_Fire = ShowBg_Fire(bg_Fire);
            StartCoroutine(enu_Fire);
        }

        public void StopBGFire()
        {
            // enu_Fire is null before any show and after a stop, so a repeated stop does nothing.
            if (enu_Fire != null)
            {
                StopCoroutine(enu_Fire);
                enu_Fire = null;
                Destroy(bg_Fire.gameObject);
            }
        }

        Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            var image = Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }

        /// <summary>
        /// Starts from the image's current alpha and steps it by 0.1 every 0.05 s, reversing
        /// direction whenever alpha comes within 0.08 of 0 or 1, and loops until stopped. Example:
        /// from alpha 1 it runs 0.9, 0.8 down to about 0, turns, climbs back to about 1 and turns
        /// again. One full cycle is about 20 steps, roughly one second.
        /// </summary>
        IEnumerator ShowBg_Fire(Image bg_Fire)
        {
            Color bg_Fire_Color = bg_Fire.color;
            float color_A = bg_Fire_Color.a;
            Debug.Log("color_A : " + color_A);
            bool IsChangeClockwise = true;
            while (true)
            {
                if (IsChangeClockwise)
                {
                    color_A -= 0.1f;
                }
                else
                {
                    color_A += 0.1f;
                }
                Color color = new Color(bg_Fire_Color.r, bg_Fire_Color.g, bg_Fire_Color.b, color_A);
                bg_Fire.color = color;
                if (System.Math.Abs(color_A) <= 0.08f || System.Math.Abs(color_A - 1f) <= 0.08f)
                {
                    IsChangeClockwise = !IsChangeClockwise;
                }
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
