/*
 * Shows the jackpot win popup for this theme. ShowJackPotScene instantiates the jackpot prefab
 * under the top view, attaches a PopupEffect to its bg child to show jackpotCoins, sets the Type
 * image from the jackpot tier and wires the Collect button. Clicking Collect collects through the
 * popup effect, closes the controller and destroys the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PritaTra;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.liondance
{
    public class LionDanceJackpotPlayingController : JackPotPlayingController
    {
        private Image jackpotTypeImage;
        private Button button_Collect;
        
        public override void ShowJackPotScene()
        {
            base.ShowJackPotScene();
            // isShow is set and the popup is built only after the base call returns.
            isShow = true;
            jackPot = Instantiate(jackpotobject, PlayBarUIController.Instance.TopView.transform, false);
            Transform transform = TranformHelper.FindTransformWithName(jackPot.transform, "bg");
            PopupEffect popupEffect = transform.gameObject.AddComponent<PopupEffect>();
            popupEffect.SetCoins(jackpotCoins, "win_coins", false);
            popupEffect.SetAdaptation(DynamicAdaptation.GetScaleUniform(this.transform));
            popupEffect.Popup();
            this.jackpotTypeImage = TranformHelper.FindTransformWithName(jackPot.transform, "Type").GetComponent<Image>();
            SetJackpotFrame(jackpotTypeImage);
            this.button_Collect = TranformHelper.FindTransformWithName(jackPot.transform, "Collect").gameObject.GetComponent<Button>();
            // The lambda captures this popupEffect, so the click collects through the same effect
            // that shows the coins.
            button_Collect.onClick.AddListener(()=>ClickBtn(popupEffect));
        }

        /// <summary>
        /// Coroutine that waits 1 second, then scales each transform in order to the adaptation
        /// scale on x and y with a spring ease at speed 4, starting a new one every 0.3 seconds.
        /// The target z scale is 0.
        /// </summary>
        IEnumerator JackpotFrame(Transform[] games)
        {
            iTween.EaseType easyType = iTween.EaseType.spring;

            yield return new WaitForSeconds(1);
            Transform game;
            Vector3 targetScale = new Vector3(DynamicAdaptation.GetScalePercentageX(transform), DynamicAdaptation.GetScalePercentageY(transform), 0);
            for (int i = 0; i < games.Length; i++)
            {
                game = games[i];
                iTween.ScaleTo(game.gameObject, iTween.Hash("speed", 4.0f, "easeType", easyType, "scale", targetScale));
                yield return new WaitForSeconds(0.3f);
            }
        }

        /// <summary>
        /// The sprite path is the lower-cased theme resource name, then base/tanchuang/, then the
        /// tier name; for a theme named Abc with MAJOR this gives abc/base/tanchuang/major.
        /// </summary>
        private void SetJackpotFrame(Image jackpotTypeImage)
        {
            string type_name =GetTypeName(jackpotType);
            jackpotTypeImage.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeManager.GetInstance().GetThemeResourcesName().ToLower()+"/base/tanchuang/"+type_name.ToLower());
            jackpotTypeImage.SetNativeSize();
        }

        /// <summary>
        /// Maps the four tiers to lower-case names and returns null for any other value.
        /// </summary>
        private string GetTypeName(JackpotType type)
        {
            if (type==JackpotType.MINI)
            {
                return "mini";
            }
            else if (type==JackpotType.MINOR)
            {
                return "minor";
            }
            else if (type==JackpotType.MAJOR)
            {
                return "major";
            }
            else if (type == JackpotType.GRAND)
            {
                return "grand";
            }

            return null;
        }

        private void ClickBtn(PopupEffect popupEffect)
        {
            popupEffect.CollectOnClick();
            Close();
            if (jackPot.gameObject != null)
                Destroy(jackPot.gameObject);
        }
    }
}
