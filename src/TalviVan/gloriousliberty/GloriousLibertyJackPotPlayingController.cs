/*
 * Shows the jackpot win popup. It instantiates the jackpot prefab under the top view at zero scale
 * and tweens it to full size. It then sets the type image, frame and win amount from jackpotType
 * and jackpotCoins, and attaches a PopupEffect. The Collect button closes the popup, adds
 * jackpotCoins to the total win and destroys the prefab.
 */
using System;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyJackPotPlayingController : JackPotPlayingController
    {
		private  Image jackpotTypeImage;
		private Text winLabel;
		private Button button_Collect;

		public override void ShowJackPotScene()
		{
			base.ShowJackPotScene();
			isShow = true;
			this.jackPot = UnityEngine.Object.Instantiate(this.jackpotobject, PlayBarUIController.Instance.TopView, false);
			this.jackPot.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			iTween.ScaleTo(this.jackPot, iTween.Hash( new object[]{"speed", 4f, "scale", new Vector3(1f, 1f, 1f)}));
			var spinResult= (GloriousLibertySpinResult) this.spinResult;
			jackpotTypeImage=TranformHelper.FindTransformWithName(this.jackPot.transform,"Type").GetComponent<Image>();
			winLabel=TranformHelper.FindTransformWithName(this.jackPot.transform,"win_coins").GetComponent<Text>();
            SetJackpotFrame(jackpotTypeImage,winLabel);
			button_Collect = TranformHelper.FindTransformWithName(this.jackPot.transform,"Collect").gameObject.GetComponent<Button>();
			PritaTra.PopupEffect popupEffect =jackPot.AddComponent<PritaTra.PopupEffect>();
			popupEffect.SetCoins(jackpotCoins,"win_coins",false);
			popupEffect.Popup();
			// ClickBtn runs before the effect's CollectOnClick.
			this.button_Collect.onClick.AddListener(() =>
			{
				this.ClickBtn();
				popupEffect.CollectOnClick();
			});
		}
        /// <summary>
        /// Loads two sprites from the type name: MAJOR gives "&lt;theme&gt;/base/major" and
        /// "&lt;theme&gt;/base/jackpot/awarden_major".
        /// </summary>
        private void SetJackpotFrame(Image jackpotTypeImage,Text winLabel)
		{
			var jackpotName=GetTypeName(this.jackpotType);
			jackpotTypeImage.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/" + jackpotName);
			Image mJackpotBase=TranformHelper.FindTransformWithName(this.jackPot.transform,"progressive_awarde").GetComponent<Image>();
			jackpotTypeImage.SetNativeSize();
            mJackpotBase.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/base/jackpot/awarden_" + jackpotName);
			mJackpotBase.SetNativeSize();
			// "0,0" groups thousands and keeps at least two digits: 1234567 shows as "1,234,567"
			// and 5 as "05", with the separator taken from the current culture.
			winLabel.text = string.Format("{0:0,0}", this.jackpotCoins);
		}
		/// <summary>
		/// Any type other than the four returns null, which concatenates as empty, so the sprite
		/// paths end at "/base/" and "/base/jackpot/awarden_".
		/// </summary>
		private string GetTypeName (JackpotType type)
        {
            if (type == JackpotType.MINI)
            {
                return "mini";
            }
            if(type==JackpotType.MINOR){
                return "minor";
            }
            if(type==JackpotType.MAJOR){
                return "major";
            }
            if(type==JackpotType.GRAND){
                return "grand";
            }
            return null;

            
        }
		
		private void ClickBtn()
		{
			// Closes first, then starts adding the coins to the total win, then destroys the
			// prefab.
			this.Close();
			AddTotalWinCoins.Instance.AddCoins(this.jackpotCoins, 0.8f);
			if (this.jackPot.gameObject != null)
				UnityEngine.Object.Destroy(this.jackPot.gameObject);
		}
    }
}
