/*
 * Before entering free spins, asks RotationController to replace images of item 1 with the stored
 * wild ID, then clears the super flag.
 */
using UnityEngine;

namespace TalviVan.goldenfrog
{
	public class GoldenFrogNormalUILogicController : NormalUILogicController
	{
		public override void SwitchFreeScene ()
		{
			int wild_id = GoldenFrog.GetWildID ();
			if (wild_id > 0) { 
				RotationController.Instance.ReplaceItemImageOnChangeScene (1, wild_id);
			}
			GoldenFrog.SetIsSuper (0);
			base.SwitchFreeScene ();
		}
	}
}
