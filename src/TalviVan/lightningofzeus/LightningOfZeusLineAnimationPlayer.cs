/*
 * Skips line win animations when a spin's total wins are zero, without consulting the base
 * readiness check.
 */
using UnityEngine;


namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusLineAnimationPlayer : LineAnimationPlayer
	{
		protected override bool IsReady()
		{
			if (spinResult.TotalWins == 0) return false;
			return base.IsReady();
		}
	}
}
