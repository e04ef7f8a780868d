/*
 * Holds static state shared by this theme's controllers: the fireball images lifted out of reel
 * column 4 and the cells they came from. The UI logic controllers fill fires and parents after the
 * reels stop. PushFiresToNormal restores them at the next rotation, Hide and Show toggle them
 * around the jackpot popup, and DestroyFires clears them before free-spin transitions. Each method
 * logs any exception instead of throwing it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.peachtreasures
{
	public class PeachTreasures : MonoBehaviour
	{
		/// <summary>
		/// fires[i] was taken from parents[i], so the two lists must stay the same length and in
		/// the same order.
		/// </summary>
		public static List<Image> fires = new List<Image>();
		public static List<Transform> parents = new List<Transform>();
		/// <summary>
		/// Index of the next jackpot win to show within the current spin. It is reset to 0 when a
		/// rotation starts and raised once per jackpot shown.
		/// </summary>
		public static int JackpotIndex;


		/// <summary>
		/// Swaps the sprite back to the plain fireball and returns each image to the cell recorded
		/// at the same index. Null entries are skipped.
		/// </summary>
		public static void PushFiresToNormal()
		{
			try
			{
				Debug.Log ("fire count:" + fires.Count);
				for (int i = 0; i < fires.Count; i++)
				{
					if (fires[i] != null)
					{
						fires[i].overrideSprite= SlotsResourcesLoader.ThemeResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/fire_ball");
						fires[i].SetNativeSize();
						fires[i].transform.SetParent(parents[i]);
					}
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		public static void DestroyFires()
		{
			try
			{
				for (int i = 0; i < fires.Count; i++)
				{
					// An exception here stops the loop, so any remaining fires are not destroyed.
					Object.Destroy(fires[i].gameObject);
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogException(ex);
			}
			// The lists are replaced even when the loop failed, so the state is always cleared.
			fires = new List<Image>();
			parents = new List<Transform>();
		}

		public static void HideFires()
		{
			try
			{
				for (int i = 0; i < fires.Count; i++)
				{
					fires[i].gameObject.SetActive(false);
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		public static void ShowFires()
		{
			try
			{
				for (int i = 0; i < fires.Count; i++)
				{
					fires[i].gameObject.SetActive(true);
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}
	}
}
