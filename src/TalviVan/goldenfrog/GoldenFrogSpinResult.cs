/*
 * Extends the spin result with the free-spin wild feature. In a free spin, the JSON constructor
 * records whether any item has ID 1 and replaces each such item with the symbol for the stored
 * wild ID. It also reads wild_multiplier. Outside free spins it stores the server's super flag for
 * the next free game. The free UI controller reads wild_reward and wild_multiplier after each
 * stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using EvleRio;

namespace TalviVan.goldenfrog
{
	public class GoldenFrogSpinResult : SpinResult
	{
		public GoldenFrogSpinResult(JsonData data) : base(data)
		{
			Debug.Log ("GoldenFrogSpinResult(JsonData data) ");
			if (ThemeSession.Instance.IsFreeSpin ()) {
				// Checked before the replacement below, which swaps out every ID 1 item.
				wild_reward = IsWildReward (this.ItemList);
				Debug.Log ("ThemeSession.Instance.IsFreeSpin()" + ThemeSession.Instance.IsFreeSpin());
				// The replacement edits the list in place and returns it; if anything throws, an
				// empty list is returned and ItemList becomes empty.
				this.ItemList = FreeSpinReplaceWild (this.ItemList);
				this.wild_multiplier = JsonUtil.GetInt (data, "wild_multiplier");
			}
			if (ThemeSession.Instance.IsFreeSpin () == false) { 
			try
			{
				// Any value other than exactly "False" makes this 1.
				int super_free_spin = (JsonUtil.GetString(data, "supper_free_spin","False") == "False") ? 0 : 1;
				if(super_free_spin != 0)
				{
					GoldenFrog.SetIsSuper (1);
				}
				else
				{
					GoldenFrog.SetIsSuper (0);
				}
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
				// A failed read falls back to a normal next free game.
				GoldenFrog.SetIsSuper (0);
			}
			}
		}

		public GoldenFrogSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
		{
			// These constructors get no JSON, so the multiplier stays 0, and wild_reward is
			// computed whether or not a free spin is running.
			this.wild_multiplier = 0;
			this.wild_reward = IsWildReward (itemList);
			if (ThemeSession.Instance.IsFreeSpin ()) {
				itemList = FreeSpinReplaceWild (itemList);
			}
		}

		public GoldenFrogSpinResult(List<List<Item>> itemList) : base(itemList)
		{
			this.wild_reward = IsWildReward (itemList);
			if (ThemeSession.Instance.IsFreeSpin ()) {
				itemList = FreeSpinReplaceWild (itemList);
			}
		}

		public int wild_multiplier { private set; get; }
		public bool wild_reward { private set; get; }

		/// <summary>
		/// Walks every column and row and turns each item with ID 1 into a new Item built from the
		/// symbol for GoldenFrog.GetWildID(), for example 103 after the third choose button.
		/// </summary>
		private  List<List<Item>> FreeSpinReplaceWild( List<List<Item>> itemList)
		{
			try
			{
				List<List<Item>> items = itemList;
				for (int i = 0; i < items.Count; i++) {
					for (int j = 0; j < items [i].Count; j++) {
						if (items [i] [j].symbol.ItemID == 1) {
							Debug.Log ("当前应替换的item:" + GoldenFrog.GetWildID ().ToString ());
							Symbol replaceItem = SlotsResourcesLoader.GetSymbol (GoldenFrog.GetWildID ());
							items [i] [j] = new Item (replaceItem);
						}
					}
				}

				return items;
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
				return new List<List<Item>>();
			}

		}

		/// <summary>
		/// Returns true at the first item with ID 1; an exception is logged and yields false.
		/// </summary>
		private  bool IsWildReward( List<List<Item>> itemList)
		{
			try
			{
				List<List<Item>> items = itemList;
				for (int i = 0; i < items.Count; i++)
				{
					for (int j = 0; j < items[i].Count; j++)
					{
						if (items[i][j].symbol.ItemID == 1)
						{
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
			}
			return false;
		}
	}
}
