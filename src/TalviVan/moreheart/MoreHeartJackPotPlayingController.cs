/*
 * Shows the theme's jackpot win popup and pays it out on Collect. ShowJackPotScene builds the
 * popup under the play bar's top view, sets the type and award sprites from the jackpot type, and
 * starts a coin popup effect. The Collect button then runs ClickBtn, which resets that jackpot on
 * the bar, marks the scene complete and adds the coins, and then calls the effect's own collect
 * handler. The popup and this component are both destroyed half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using PritaTra;
using System;

namespace TalviVan.moreheart
{
    public class MoreHeartJackPotPlayingController : JackPotPlayingController
    {

        private Image jackpotTypeImage;
        private Text winLabel;
        private Button button_Collect;

        public override void ShowJackPotScene()
        {
            base.ShowJackPotScene();
            isShow = true;
            // isShow is set before the popup exists, and ClickBtn clears it again.
            jackPot = Instantiate(this.jackpotobject, PlayBarUIController.Instance.TopView, false);
            MoreHeartSpinResult spinResult = ((MoreHeartSpinResult)this.spinResult);

            // Children are found by name, so the prefab must contain Type, progressive_awarde,
            // Kuang and Collect.
            jackpotTypeImage = TranformHelper.FindTransformWithName(jackPot.transform, "Type").GetComponent<Image>();
            Image progressive_awarde = TranformHelper.FindTransformWithName(jackPot.transform, "progressive_awarde").GetComponent<Image>();
            winLabel = (TranformHelper.FindTransformWithName(jackPot.transform,"Kuang")).GetComponentInChildren<Text>();

            SetJackpotFrame(jackpotTypeImage, progressive_awarde);

            button_Collect = TranformHelper.FindTransformWithName(jackPot.transform, "Collect").gameObject.GetComponent<Button>();

            PopupEffect popupEffect = jackPot.AddComponent<PopupEffect>();
            popupEffect.SetCoins(jackpotCoins, "win_coins", true);
            popupEffect.Popup();

            button_Collect.onClick.AddListener(() => {
                ClickBtn();
                popupEffect.CollectOnClick();
            });

        }

        /// <summary>
        /// Loads base/pops/&lt;type&gt; and base/pops/awarden_&lt;type&gt; from the theme
        /// resources; for example, a MAJOR jackpot uses major and awarden_major.
        /// </summary>
        private void SetJackpotFrame(Image jackpotTypeImage, Image progressive_awarde)
        {
            string type = GetTypeName(this.jackpotType);

            jackpotTypeImage.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/pops/" + type);
            jackpotTypeImage.SetNativeSize();
            progressive_awarde.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/pops/awarden_" + type);
            progressive_awarde.SetNativeSize();
        }

        /// <summary>
        /// Maps the four jackpot levels to lower-case sprite names. Any other value returns null.
        /// </summary>
        private string GetTypeName(JackpotType type)
        {
            if (type == JackpotType.MINI)
            {
                return "mini";
            }
            else if (type == JackpotType.MINOR)
            {
                return "minor";
            }
            else if (type == JackpotType.MAJOR)
            {
                return "major";
            }
            else if (type == JackpotType.GRAND)
            {
                return "grand";
            }
            return null;
        }


        private void ClickBtn()
        {
            // Disabling the button stops further clicks, so the coins are added only once.
            button_Collect.enabled = false;
            JackPotUIController.GetInstance().ResetJackpot(jackpotType);
            isShow = false;
            IsCompletesh = true;

            AddTotalWinCoins.Instance.AddCoins(jackpotCoins, (float).8, 0);

            if (jackPot.gameObject != null)
            {
                // Both are destroyed after 0.5 s rather than at once. Destroy(this) removes only
                // this component, not its GameObject.
                Destroy(this.jackPot.gameObject, 0.5f);
                Destroy(this, 0.5f);
            }
        }
    }
}
