/*
 * Delays SheDevil's switch to the free scene behind a full-screen fire animation, and cancels a
 * pending SpinOnClick when the reels stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil
{
    public class SheDevilNormalUILogicController : NormalUILogicController
    {
        public override void SwitchFreeScene()
        { 
            StartCoroutine(ShowSwitchAnimation());
        }
        /// <summary>
        /// Plays "fireall" once for 0.75 seconds on BackGround, waits the same scaled time, removes
        /// the image, then runs the base switch. A zero Time.timeScale stalls the switch.
        /// </summary>
        private IEnumerator ShowSwitchAnimation()
        {
            GameObject BackGround = GameObject.Find("BackGround");
            Image fireAll = CreateImage("SwitchfreeAni", BackGround.transform, new Vector3(0, 0, 0), ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/fireall/fireall_00");
            ISymbolAnimation fireAni = SymbolAnimationBuilder.BuildSymbolAnimation(fireAll,"fireall");
            fireAni.Play(0.75f, 0f, 1);
            yield return new WaitForSeconds(0.75f);
            fireAni.Stop();
            GameObject.Destroy(fireAll.gameObject);
            base.SwitchFreeScene();
        }
        private Image CreateImage(string name,Transform tf,Vector3 pos,string spritePath){
		// Instantiates the shared image prefab under tf, names it, sets its sprite from spritePath
		// and sizes it to that sprite.
		Image image = GameObject.Instantiate<Image> (SlotsPrefabs.image, tf);
		image.GetComponent<RectTransform>().localPosition = pos;
		image.name = name;
		image.overrideSprite = SlotsResourcesLoader.GetSprite (spritePath);
		image.SetNativeSize ();
		return image;
	}
		public override void OnRotationStoped(SpinResult spinResult)
		{
			if (IsInvoking("SpinOnClick"))
			{
				CancelInvoke("SpinOnClick");
			}
			base.OnRotationStoped(spinResult);
		}
    }
}
