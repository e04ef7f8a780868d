/*
 * Names the GoldenFrog subclasses the slot framework uses for this theme: rotation helper,
 * free-spin trigger, spin result, free and normal UI controllers, and free-spin hit player. Each
 * override only returns a Type.
 */
using System;
using UnityEngine;
using EvleRio;
using TalviVan;

namespace TalviVan.goldenfrog
{
	public class GoldenFrogSlotsClasses : SlotsClasses
	{
 		public override System.Type GetRotationUnitHelper ()
		{
			return typeof(GoldenFrogRotationUnitHelper);
		}

		public override Type GetTriggerFreeSpin ()
		{
			return typeof(GoldenFrogTriggerFreeSpin);
		}

		public override Type GetSpinResult ()
		{
			return typeof(GoldenFrogSpinResult);
		}

		public override Type GetFreeUILogicController ()
		{
			return typeof(GoldenFrogFreeUILogicController);
		}

		public override Type GetNormalUILogicController ()
		{
			return typeof(GoldenFrogNormalUILogicController);
		}

		public override Type GetFreeSpinHitPlayer ()
		{
			return typeof(GoldenFrogFreeSpinHitPlayer);
		}
	}
}
