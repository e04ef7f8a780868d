/*
 * Plays win animations for all hit lines or for one line. Both show methods first destroy the wild
 * overlays from the previous call, then handle each distinct hit position: an item with id 1 gets
 * a new image with symbol sprite 14 at its dragon position, parented to the item image and playing
 * the wild frames; any other item plays its own symbol animation; a multiplier image at that
 * position, if present, plays its frame animation. The overlays are tracked in wildObjs so the
 * next call or Stop can remove them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EvviRex;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneLineAnimationPlayer : LineAnimationPlayer {

		/// <summary>
		/// Overlays from the last show call; replaced at the start of each call and destroyed by
		/// Stop.
		/// </summary>
		private List<GameObject> wildObjs = new List<GameObject> ();

		protected override IEnumerator ShowAllHitLine (SpinResult spinResult){
			if (wildObjs != null) {
				foreach (GameObject wildObj in wildObjs) {
					UnityEngine.Object.Destroy (wildObj);
				}
			}
			wildObjs = new List<GameObject> ();
			// DuplicateRemoval keeps a position shared by several lines from being animated or
			// overlaid twice.
			List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval (GetAllItemPosition ());
			foreach (Position position in AllPositions) {
				ItemImage image = RotationController.Instance.GetItemImage (position.Column, position.Row);
				if (image != null) {
					// Id-1 items get an overlay instead of their own animation; it uses symbol
					// sprite 14, the id DragonsFortuneSpinResult puts on dragon columns.
					if (image.Item.symbol.ItemID == 1) {
						Image wildImage = UnityEngine.Object.Instantiate<Image> (SlotsPrefabs.image, TranformHelper.FindTransformWithName (PlayBarUIController.Instance.transform, "View_2").transform);

						wildImage.overrideSprite = SlotsResourcesLoader.GetSymbolSprite (14);
						wildImage.SetNativeSize ();
						// The position is set while the image is still a child of View_2, and
						// SetParent keeps the world position by default, so the overlay stays over
						// the item and then follows it.
						wildImage.transform.localPosition = DragonsFortune.GetDragonItemPosition (image.Column, image.Row);
						wildImage.transform.localScale = Vector3.one;
						wildImage.transform.SetParent (image.Image.transform);

						FrameAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation (wildImage, "wild");
						if (animation != null) {
							animation.Play (2f, 0f, 1);
						}
						wildObjs.Add (wildImage.gameObject);
					} else { 
						ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation (image);
						if (animation != null) {
							animation.Play (2f, 0f, 1);
						}
					}
				} 

				ItemImage itemImage = RotationController.Instance.GetMultiplierItemImage (position.Column, position.Row);
				if (itemImage != null) {
					ISymbolAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation (itemImage);
					if (animation != null) {
						animation.Play (2f, 0f, 1);
					}
				}
			}
			// Passes null here, while ShowOneHitLine passes the line it shows.
			PlayBarUIController.Instance.SetLineText (null);
			// The real-time wait ignores Time.timeScale.
			yield return new WaitForSecondsRealtime (2.5f);
		}
		
		protected override IEnumerator ShowOneHitLine (IHitLine hitLine,SpinResult spinResult){
			if (wildObjs != null) {
				foreach (GameObject wildObj in wildObjs) {
					UnityEngine.Object.Destroy (wildObj);
				}
			}
			wildObjs = new List<GameObject> ();
			// GetItems is cast with as, which gives null rather than throwing if the list is of
			// another type.
			List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval (hitLine.GetItems () as List<Position>);
			foreach (Position position in AllPositions) {
				ItemImage image = RotationController.Instance.GetItemImage (position.Column, position.Row);
				if (image != null) {
					if (image.Item.symbol.ItemID == 1) {
						Image wildImage = UnityEngine.Object.Instantiate<Image> (SlotsPrefabs.image, TranformHelper.FindTransformWithName (PlayBarUIController.Instance.transform, "View_2").transform);

						wildImage.overrideSprite = SlotsResourcesLoader.GetSymbolSprite (14);
						wildImage.SetNativeSize ();
						wildImage.transform.localPosition = DragonsFortune.GetDragonItemPosition (image.Column, image.Row);
						wildImage.transform.localScale = Vector3.one;
						wildImage.transform.SetParent (image.Image.transform);
						
						FrameAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation (wildImage, "wild");
						if (animation != null) {
							animation.Play (2f, 0f, 1);
						}
						wildObjs.Add (wildImage.gameObject);
					} else { 
						ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation (image);
						if (animation != null) {
							animation.Play (2f, 0f, 1);
						}
					}
				} 
				
				ItemImage itemImage = RotationController.Instance.GetMultiplierItemImage (position.Column, position.Row);
				if (itemImage != null) {
					ISymbolAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation (itemImage);
					if (animation != null) {
						animation.Play (2f, 0f, 1);
					}
				}
			}
			PlayBarUIController.Instance.SetLineText (hitLine);
			yield return new WaitForSecondsRealtime (2.5f);
		}

		public override void Stop ()
		{
			base.Stop ();
			// Removes the overlays once the base has stopped, so none stays on screen.
			if (wildObjs != null) {
				foreach (GameObject wildObj in wildObjs) {
					UnityEngine.Object.Destroy (wildObj);
				}
			}
		}
	}
}
