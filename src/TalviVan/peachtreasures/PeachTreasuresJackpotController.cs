/*
 * Runs the animated jackpot popup for one jackpot win. Awake finds the fire particles, up to four
 * "fire_laser_" and four "fire_laser2_" objects, and the hidden jackpot bar. BuildJackpotResult
 * stores the win and starts the timed sequence: lasers, background music at reduced volume,
 * particles, the won-times counter, and then the jackpotview popup with the tier image, the coin
 * amount and a collect button. Collect adds the coins, shows the fireballs again and destroys this
 * object. PeachTreasuresJackpotPlayer waits for that destruction before it goes on. The waits use
 * real time, so they ignore Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresJackpotController : MonoBehaviour
	{
		private Transform jackpotBar;
		private List<PeachTreasuresFireLaser> listFireLaser = new List<PeachTreasuresFireLaser>();
		private Text wonTimes;
		private GameObject jackpotView;
		private ParticleSystem fire_top;
		private ParticleSystem fire_bottom;

		private JackpotWin jackpotResult;
		private int jackpotCount;

		private void Awake()
		{
			fire_top = TranformHelper.FindTransformWithName(transform, "fire_top").GetComponent<ParticleSystem>();
			fire_bottom = TranformHelper.FindTransformWithName(transform, "fire_bottom").GetComponent<ParticleSystem>();
			// Suffixes 1 to 4 are tried. A missing object is skipped, so the list can hold 0 to 8
			// lasers.
			for (int i = 1; i < 5; i++)
			{
				Transform t = TranformHelper.FindTransformWithName(transform, "fire_laser_" + i);
				if (t != null)
				{
					PeachTreasuresFireLaser fl = t.gameObject.AddComponent<PeachTreasuresFireLaser>();
					fl.BuildFireLaser("fire_laser");
					listFireLaser.Add(fl);
				}
				t = TranformHelper.FindTransformWithName(transform, "fire_laser2_" + i);
				if (t != null)
				{
					PeachTreasuresFireLaser fl = t.gameObject.AddComponent<PeachTreasuresFireLaser>();
					fl.BuildFireLaser("fire_laser2");
					listFireLaser.Add(fl);
				}
			}
			jackpotBar = TranformHelper.FindTransformWithName(transform, "jackpot_bar");
			if (jackpotBar != null)
			{
				// won_times is looked up only when the bar exists, and the bar starts hidden.
				wonTimes = TranformHelper.FindTransformWithName(jackpotBar, "won_times").GetComponent<Text>();
				jackpotBar.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Must be called before StartAnimation reads jackpotResult.
		/// </summary>
		public void BuildJackpotResult(JackpotWin jackpot_result, int jackpot_count)
		{
			jackpotResult = jackpot_result;
			jackpotCount = jackpot_count;
			// The coroutine runs on this component, so destroying the object stops any steps still
			// pending.
			StartCoroutine(StartAnimation());
		}

		private IEnumerator StartAnimation()
		{
			yield return new WaitForSecondsRealtime(2.5f);

			SlotsSoundPlayer.Instance.Play("jackpot_fire");
			foreach (PeachTreasuresFireLaser i in listFireLaser)
			{
				i.PlayAnimation();
			}
			yield return new WaitForSecondsRealtime(2f);
			SlotsMusicPlayer.Instance.SetVolumn(0.2f);
			SlotsMusicPlayer.Instance.Play("jackpot_bgm", gameObject);

			fire_top.Play();
			fire_bottom.Play();
			// jackpot_count is a zero-based index, so the display adds one. Example: the second
			// jackpot of a spin has index 1, shows "2" and makes the bar visible.
			RefreshWonTimes(jackpotCount + 1);

			// A type outside the four cases leaves the string empty, so the sprite path ends in
			// "jackpottype_".
			string jackpot_type = string.Empty;
			switch (jackpotResult.jackpotType)
			{
				case JackpotType.GRAND:
					jackpot_type = "grand";
					break;
				case JackpotType.MAJOR:
					jackpot_type = "major";
					break;
				case JackpotType.MINOR:
					jackpot_type = "minor";
					break;
				case JackpotType.MINI:
					jackpot_type = "mini";
					break;
			}

			yield return new WaitForSecondsRealtime(0.5f);
			jackpotView = (GameObject)Object.Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName() + "/prefabs/jackpotview"), transform);
			if (jackpotView != null)
			{
				Image jackpottype = TranformHelper.FindTransformWithName(jackpotView.transform, "jackpottype").GetComponent<Image>();
				jackpottype.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName() + "/jackpot/jackpottype_" + jackpot_type);
				Text jackpotcoins = TranformHelper.FindTransformWithName(jackpotView.transform, "jackpotcoins").GetComponent<Text>();
				// The "0,0" format adds thousands separators, for example 1234567 becomes
				// "1,234,567".
				jackpotcoins.text = string.Format("{0:0,0}", jackpotResult.coins);
				Button collect = TranformHelper.FindTransformWithName(jackpotView.transform, "jackpotcollect").GetComponent<Button>();
				// The lambda captures this button so that the click handler can disable it.
				collect.onClick.AddListener(() => { CollectOnClick(collect); });
				SlotsSoundPlayer.Instance.Play("jackpot_show");
				jackpotView.AddComponent<PopUp>().InitPop(false);
				// Results are pushed to the backend and the fireballs hidden while the popup is
				// open. Collect shows the fireballs again.
				RotationController.Instance.PushAllResultIntoBackend();
				PeachTreasures.HideFires();
				yield return new WaitForSecondsRealtime(0.9f);
				Destroy(TranformHelper.FindTransformWithName(jackpotView.transform, "fire_frame").gameObject);
			}
		}

		private void CollectOnClick(Button button)
		{
			// Disabling the button stops further clicks, so the coins cannot be added a second
			// time.
			button.enabled = false;
			BottomBarUIController.Instance.total_win_coins.AddCoins(jackpotResult.coins, 0.1f, 0);
			DestroyThis();
		}

		/// <summary>
		/// Shows the count and makes the bar visible only when the count is above 1. A missing text
		/// or bar is skipped.
		/// </summary>
		public void RefreshWonTimes(int jackpot_count)
		{
			if (wonTimes != null)
			{
				wonTimes.text = jackpot_count.ToString();
			}
			if (jackpot_count > 1)
			{
				if (jackpotBar != null)
				{
					jackpotBar.gameObject.SetActive(true);
				}
			}
			else
			{
				if (jackpotBar != null)
				{
					jackpotBar.gameObject.SetActive(false);
				}
			}
		}

		private void DestroyThis()
		{
			PeachTreasures.ShowFires();
			// Destroying this object ends the WaitUntil in PeachTreasuresJackpotPlayer.
			Destroy(gameObject);
		}
	}
}
