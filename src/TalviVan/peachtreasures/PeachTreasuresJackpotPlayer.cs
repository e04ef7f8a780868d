/*
 * Shows one jackpot win per call to Play, the one at PeachTreasures.JackpotIndex in the spin's
 * JackpotWinList, and falls back to the base player when the jackpot_show prefab is missing. While
 * the popup is open, the winning hit line animates in repeated 2.5-second rounds and the spin
 * button is disabled. The popup is created under "TopView" with a PeachTreasuresJackpotController,
 * and Play waits until that object has been destroyed. It then restores the music volume, stops
 * the line animation, advances the index, enables spin again and calls the base Stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresJackpotPlayer : ThemeJackpotPlayer
	{
		/// <summary>
		/// Set to false once the popup closes. The loop checks it only between rounds, so it ends
		/// after the current round finishes.
		/// </summary>
		private bool forever = true;
		private List<ISymbolAnimation> symbolAnimations = new List<ISymbolAnimation>();

		public override IEnumerator Play()
		{
            GameObject jackpotObj = SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName() + "/prefabs/jackpot_show");
			if (jackpotObj != null)
			{
                // When the index has reached the list length, every jackpot of this spin has been
                // shown and nothing is played.
                if (spinResult.JackpotWinList.Count == PeachTreasures.JackpotIndex)
                {
                    yield break;
                }
				SlotsSoundPlayer.Instance.Play("jackpot_lands");
				StartCoroutine(ShowHitLineForever(spinResult.JackpotWinList[PeachTreasures.JackpotIndex].jackPotHitLine));
				BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
				GameObject jackpotShow = (GameObject)Object.Instantiate(jackpotObj, GameObject.Find("TopView").transform);
				jackpotShow.transform.localScale = DynamicAdaptation.GetScaleVector3(jackpotShow.transform);
                Debug.LogWarning("PeachTreasures.JackpotIndex:" + PeachTreasures.JackpotIndex);
				jackpotShow.AddComponent<PeachTreasuresJackpotController>().BuildJackpotResult(spinResult.JackpotWinList[PeachTreasures.JackpotIndex], PeachTreasures.JackpotIndex);
				// Unity's == treats a destroyed GameObject as null, so this finishes once collect
				// destroys the popup.
				yield return new WaitUntil(() => jackpotShow == null);
                SlotsMusicPlayer.Instance.SetVolumn(1f);
				forever = false;
				// Only the animations from the most recent round are in the list, because each
				// round replaces it.
				foreach (ISymbolAnimation i in symbolAnimations)
				{
					if (i != null)
					{
						i.Stop();
					}
				}
                PeachTreasures.JackpotIndex++;
				BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);

				base.Stop();
			}
			else 
			{
				yield return StartCoroutine(base.Play());
			}
		}

		private IEnumerator ShowHitLineForever(IHitLine hitLine)
		{
			while (forever)
			{
				yield return StartCoroutine(ShowJackpotHitLine(hitLine));
			}
		}

		private IEnumerator ShowJackpotHitLine(IHitLine hitLine)
		{
			// Each round builds a new list, so the caller can stop the animations that are
			// currently playing.
			symbolAnimations = new List<ISymbolAnimation>();
			foreach (Position p in hitLine.GetItems())
			{
				ItemImage img = RotationController.Instance.GetItemImage(p.Column, p.Row);
				if (img != null)
				{
					ISymbolAnimation symbolAni = SymbolAnimationBuilder.BuildSymbolAnimation(img);
					if (symbolAni != null)
					{
						symbolAni.Play(2f, 0, 1);
						symbolAnimations.Add(symbolAni);
					}
				}
			}
            yield return new WaitForSecondsRealtime(2.5f);
        }
	}
}
