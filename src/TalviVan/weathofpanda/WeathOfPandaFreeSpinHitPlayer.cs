/*
 * Asks the rotation controller for the item images of symbol ids 101, 102, 103 and 104 and returns
 * them as one list in that order, for the free-spin hit animation.
 */
using System.Collections.Generic;
using TalviVan;
using UnityEngine;

namespace TalviVan.weathofpanda
{
	public class WeathOfPandaFreeSpinHitPlayer : FreeSpinHitPlayer
	{
		protected override List<ItemImage> GetAnimationImagesAnyPostions()
		{
			List<ItemImage> temp = new List<ItemImage> ();
			temp = RotationController.Instance.FindItemImageList (101);
			temp.AddRange(RotationController.Instance.FindItemImageList (102));
			temp.AddRange (RotationController.Instance.FindItemImageList (103));
			temp.AddRange (RotationController.Instance.FindItemImageList (104));
			return temp;
		}
	}
}
