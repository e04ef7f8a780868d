/*
 * Plays the fire special feature while respins remain, with its minimum and maximum playing times
 * both set to 2 seconds. PlayAnimation places a fire animation image in each column holding a
 * wild, item 2 or item 13, but only when column 0 is entirely item 2 or item 13.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusSpecialFeaturePlayer : BaseFeaturePlayer
	{
		private const float MAX_WAITING_TIME = 2f;
		private const float MIN_WAITING_TIME = 2f;

		protected override float GetMaximumPlayingTime()
		{
			return MAX_WAITING_TIME;
		}

		protected override float GetMinimumPlayingTime()
		{
			return MIN_WAITING_TIME;
		}

		protected override string GetSoundName()
		{
			return "fire";
		}

		protected override bool IsReady()
		{
			return spinResult.RespinLeft > 0;
		}

		protected override void PlayAnimation()
		{
			int columns = 0;
			int zeus = 2; //闪电后期
			int fireing = 13;//普通闪电
			int wild = 1;
			for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
			{
				// columns stays 0, so this tests column 0 on every pass.
				if (spinResult.IsFullItemInColumn(columns, zeus) || spinResult.IsFullItemInColumn(columns, fireing))
				{
					if (spinResult.IsHaveItemInColumn(i, wild) || spinResult.IsHaveItemInColumn(i, zeus) || spinResult.IsHaveItemInColumn(i, fireing))
					{

						Image image = Instantiate(SlotsPrefabs.image, TranformHelper.FindTransformWithName(transform, "col_" + i));
						// Each image is placed 635 units below the origin of its col_i parent.
						image.transform.localPosition = new Vector3(0, -635, 0);
						ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(image, "fire");
						symbolAnimation.Play(MAX_WAITING_TIME, 0.0f, 1);
					}

				}

			}

		}

		protected override AnimationState GetAnimationState()
		{
			return AnimationState.SpecialFeature;
		}
	}
}
