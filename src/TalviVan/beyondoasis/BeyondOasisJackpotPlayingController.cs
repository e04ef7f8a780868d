/*
 * Shows the jackpot win popup for this theme and removes it on collect. ShowJackPotScene
 * instantiates the jackpot prefab and runs a PopupEffect with the won coins on its "bg" child. It
 * swaps the "Type" image to the sprite of the won tier through SetJackpotFrame and GetTypeName,
 * and wires "Collect" to ClickBtn. ClickBtn collects, closes, then destroys the instance created
 * here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PritaTra;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisJackpotPlayingController : JackPotPlayingController
    {
        Image jackpotTypeImage;
        Button button_Collect;
        public override void ShowJackPotScene()
        {
            base.ShowJackPotScene();
            isShow = true;
            // The instance is kept in jackPot so ClickBtn can destroy it later. Passing false
            // keeps the prefab's local layout under this transform.
            jackPot = Instantiate(jackpotobject, transform, false);
            Transform parent = TranformHelper.FindTransformWithName(jackPot.transform, "bg");
            PopupEffect popupEffect = parent.gameObject.AddComponent<PopupEffect>();
            popupEffect.SetCoins(jackpotCoins, "win_coins", false);
            popupEffect.SetAdaptation(DynamicAdaptation.GetScaleUniform(transform));
            popupEffect.Popup();

            jackpotTypeImage = TranformHelper.FindTransformWithName(jackPot.transform, "Type").GetComponent<Image>();
            SetJackpotFrame(jackpotTypeImage);

            button_Collect = TranformHelper.FindTransformWithName(jackPot.transform, "Collect").gameObject.GetComponent<Button>();
            button_Collect.onClick.AddListener(()=> { ClickBtn(popupEffect); });
        }

        void SetJackpotFrame(Image jackpotTypeImage) 
        {
            string name = GetTypeName(jackpotType);
            // Example: a GRAND win loads "<theme resource name in lower
            // case>/base/jackpot2/grand".
            string path = ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/jackpot2/" + name.ToLower();
            jackpotTypeImage.overrideSprite = SlotsResourcesLoader.GetSprite(path);
            // Resizes the image to the loaded sprite's own pixel size.
            jackpotTypeImage.SetNativeSize();
        }


        /// <summary>
        /// Maps the four tiers to lower-case sprite names; any other value gives null.
        /// </summary>
        private string GetTypeName(JackpotType type) {
            if (type == JackpotType.MINI) {
                return "mini";
            }
            if (type == JackpotType.MINOR) {
                return "minor";
            }
            if (type == JackpotType.MAJOR) {
                return "major";
            }
            if (type == JackpotType.GRAND) {
                return "grand";
            }
            return null;
        }

        void ClickBtn(PopupEffect popupEffect)
        {
            // Collect runs first, then the base close, then the popup instance is destroyed.
            popupEffect.CollectOnClick();
            base.Close();
            if (jackPot.gameObject != null)
            {
                UnityEngine.Object.Destroy(jackPot.gameObject);
            }
        }
    }


}
