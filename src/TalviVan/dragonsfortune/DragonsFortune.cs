/*
 * Static helpers that place dragon animations over reel columns. StartDragonAnimation creates an
 * image in the View_2 panel at the column's position, plays the dragon frames and sound, and
 * records it in dragonImages. PushDragonAnimationToView later reparents each recorded image under
 * that column's row-0 item image and clears the list. Positions come from the current theme
 * config.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortune : MonoBehaviour {
        /// <summary>
        /// Shared static list that StartDragonAnimation fills and PushDragonAnimationToView
        /// empties; it persists across instances and scene loads.
        /// </summary>
        public static List<DragonImage> dragonImages = new List<DragonImage> ();

		public static void PushDragonAnimationToView(){
			foreach (DragonImage dragonImage in dragonImages) {
				// Entries whose transform has been destroyed compare equal to null and are
				// skipped.
				if (dragonImage.trans!=null) {
					dragonImage.trans.SetParent (RotationController.Instance.GetItemImage (dragonImage.col, 0).Image.transform);
				}
			}
            // A new list replaces the old one so each dragon is reparented only once.
            dragonImages = new List<DragonImage>();
		}

		public static Image CreatDragonImage(int col){
			Vector3 position = GetDragonPosition(col);

			Image image = Instantiate<Image> (SlotsPrefabs.image,TranformHelper.FindTransformWithName(PlayBarUIController.Instance.transform,"View_2").transform);
			image.gameObject.name = "DragonAnimation";
			image.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+"/animation/dragon/dragon_00");
			image.SetNativeSize ();
			image.transform.localPosition = position;
			return image;
		}

		public static void StartDragonAnimation(int col){

			Image image = CreatDragonImage (col);
			FrameAnimation animation=image.gameObject.AddComponent<FrameAnimation> ();
			animation.SetRecover (false);
			animation.InitAnimationList ("dragon");
			animation.Play (1f, 0f, 1);
			SlotsSoundPlayer.Instance.Play ("dragon");

			dragonImages.Add (new DragonImage(animation.transform,col));

		}

		private static Vector3 GetDragonPosition(int col){

			float viewPortWidth = ThemeConfigPool.GetCurrentConfig ().UI.view_ports.Width;
			float itemWidth = ThemeConfigPool.GetCurrentConfig ().rotation.Item_width;
			float spinSeparator = ThemeConfigPool.GetCurrentConfig ().UI.spin_background.Column_separator_width;
			// Column centres measured from the view's left edge: with width 1000, item width 200
			// and separator 10, column 2 gives -500 + 100 + 2 × 210 = 20.
			float x = - viewPortWidth / 2 + itemWidth / 2 + col * (itemWidth + spinSeparator);
			return new Vector3 (x, 0, 0);
		}

		public static Vector3 GetDragonItemPosition(int col,int row){

			float itemHeight = ThemeConfigPool.GetCurrentConfig ().rotation.Item_height;
			float x = GetDragonPosition (col).x;
			// Rows are centred on 1.5: with item height 100, row 0 sits at 150 and row 3 at -150,
			// which is symmetric for four rows.
			float y = - (row - 1.5f) * itemHeight;
			return new Vector3 (x, y, 0);
		}
	}
}
