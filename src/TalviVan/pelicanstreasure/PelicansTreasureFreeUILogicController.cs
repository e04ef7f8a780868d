/*
 * Adds wild overlays to PelicansTreasure free spins. After each result animation with free spins
 * left, an image copy of every symbol ID 1 is placed on the View_2 panel and kept in wildImages.
 * On a positive FreeSpinCount the copies are hidden while a popup shows for 2.5 seconds. The next
 * rotation stop destroys them, and leaving free spins removes any View_2 child named "wild_image".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.pelicanstreasure
{
	public class PelicansTreasureFreeUILogicController:FreeUILogicController
	{
		private List<Image> wildImages = new List<Image>();
		public override void OnRotationStoped(SpinResult spinResult)
		{
			// Errors are logged, so base.OnRotationStoped still runs.
			try{
				foreach(var image in wildImages)
				{
					GameObject.Destroy(image.gameObject);
				}  
			}
			catch(Exception e)
			{
				Debug.LogException(e);
				Debug.LogError("销毁wildImage失败");
			}
			base.OnRotationStoped(spinResult);
		}
		public override void SwitchNormalScene()
		{
			// Matches by name rather than through wildImages, so copies still on the panel are
			// removed too.
			Transform[] parents = TranformHelper.FindChildrenNotItSelf(TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "View_2").transform, false);
			foreach (var parent in parents)
			{
				if (parent.gameObject.name == "wild_image")
				{
					GameObject.Destroy(parent.gameObject);
				}
			}
			base.SwitchNormalScene();
		}
		protected override void OnResultAnimationFinished (SpinResult result)
		{
			try{
				if(ThemeSession.Instance.FreeSpinLeft()>0)
				{
					List<ItemImage> wildItemImages=RotationController.Instance.FindItemImageList(1);
					// A new list replaces the old one, so wildImages only ever refers to this
					// result's copies.
					wildImages = new List<Image>();
					foreach(var wildItemImage in wildItemImages)
					{
						var wildImage=GameObject.Instantiate(SlotsPrefabs.image,TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "View_2").transform);
						wildImage.name="wild_image";
						// As last sibling, the copy draws above the other children of View_2,
						// placed at the wild's world position.
						wildImage.gameObject.transform.SetAsLastSibling();
						wildImage.sprite = SlotsResourcesLoader.GetSymbolSprite(1);
						wildImage.SetNativeSize();
						wildImage.transform.position = wildItemImage.Image.transform.position;
						wildImages.Add(wildImage);
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
			base.StartCoroutine (OnAnimationFinished (result));
		}
		private IEnumerator OnAnimationFinished (SpinResult result)
		{
            // A positive FreeSpinCount on this result shows the extra_trigger_free popup before
            // the base handler runs.
            if (result.FreeSpinCount > 0)
            {
                GameObject extra = null;
				try{
					foreach(var image in wildImages)
					{
						image.gameObject.SetActive(false);
					}
                    RotationController.Instance.PushAllResultIntoBackend();
					extra = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower()+"/prefabs/extra_trigger_free"), PlayBarUIController.Instance.basePanel.transform.parent);
					Popup.Popups(extra,0.5f,0f);
				}
				catch(Exception e)
				{
					Debug.LogException(e);
					Debug.LogError("加载Retrigger弹窗失败");
					if(extra!=null)
					{
						GameObject.Destroy(extra);
					}
				}
                if (extra != null)
                {
                    // Real time, so the 2.5 second wait ignores Time.timeScale; the copies
                    // reappear only after the popup is gone.
                    yield return new WaitForSecondsRealtime(2.5f);
                    GameObject.Destroy(extra);
					foreach(var image in wildImages)
					{
						image.gameObject.SetActive(true);
					}
                }
            }
            base.OnResultAnimationFinished(result);
		}
	}
}
