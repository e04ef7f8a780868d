/*
 * Plays the respin start sequence once the session reports a respin hit. It stops the music, runs
 * the base hit animation and disables the spin button. It then turns on the play bar's fire
 * background and shows a "respin" banner that unfolds vertically while a light sweeps across it,
 * removing the banner after two seconds. The three timing hooks return ANIMATION_TIME, which this
 * class never assigns, so it keeps the float default of 0. The fire background stays on after this
 * player ends; the settlement player turns it off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// respin开始图标播放器, 当入选择的图标动画
    /// <para> respin开始背景图出现,下落动画, 火焰循环动画 </para>
    /// </summary>
    public class SheDevilFastRespinHitPlayer : RespinHitPlayer
    {
        private float ANIMATION_TIME;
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
            // When no respin was hit, this returns before the music stop and the base animation.
            if (!IsReady())
            {
                yield break;
            }
            SlotsMusicPlayer.Instance.Stop();
            // The base Play finishes before the button is disabled and the banner appears.
            yield return base.Play();

            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            var BackGround = GameObject.Find("BackGround");
            // Waiting on the banner coroutine keeps this Play running for the banner's full two
            // seconds.
            yield return StartCoroutine(ShowRespinImage(spinResult, BackGround));
        }

        /// <summary>
        /// The cast throws unless the active play bar is a SheDevilFastPlayBarUIController.
        /// </summary>
        IEnumerator ShowRespinImage(SpinResult result, GameObject BackGround)
        {
            ((SheDevilFastPlayBarUIController)PlayBarUIController.Instance).ShowBGFire();
            Image respinTextImage = CreateImage("respinTextImage", BackGround.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/respin");
            // A Y scale of 0 hides the banner, so the 0.2 s ScaleTo makes it grow vertically to
            // full size.
            respinTextImage.gameObject.transform.localScale = new Vector3(1, 0, 1);
            iTween.ScaleTo(respinTextImage.gameObject, new Vector3(1, 1, 1), 0.2f);
            // The light is a child of the banner, so it moves with the banner and is destroyed
            // with it.
            Image light = CreateImage("respinImageLight", respinTextImage.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/light");
            light.transform.localPosition = new Vector3(-750f, 65f, 0);
            // The light's local x goes from -750 to 1220 over one second with cubic ease-in-out,
            // while y stays at 65.
            iTween.MoveTo(light.gameObject, iTween.Hash("position", new Vector3(1220, 65f, 0), "islocal", true, "time", 1f, "easetype", "easeInOutCubic"));
            // The two-second wait covers the one-second light sweep before the banner and its
            // light are removed together.
            yield return new WaitForSeconds(2f);
            Destroy(respinTextImage.gameObject);
        }

        /// <summary>
        /// Instantiates the shared image prefab under tf, then sets its local position, name,
        /// sprite override and native size.
        /// </summary>
        Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            var image = Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }
    }
}
