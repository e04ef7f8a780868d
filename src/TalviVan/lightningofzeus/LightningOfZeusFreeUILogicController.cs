/*
 * Adjusts the free spin UI. After base setup, the play bar's base panel scale is multiplied by
 * 0.97 on all three axes. When the reels stop, DestroyFixedItemImages is called with null on the
 * scene's TopViewPort before the base handler runs.
 */
using UnityEngine;

namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusFreeUILogicController : FreeUILogicController
	{
		protected override void Init()
		{
			base.Init();
			PlayBarUIController.Instance.basePanel.transform.localScale = new Vector3(
										PlayBarUIController.Instance.basePanel.transform.localScale.x,
										PlayBarUIController.Instance.basePanel.transform.localScale.y,
										PlayBarUIController.Instance.basePanel.transform.localScale.z) * 0.97f;
		}

		public override void OnRotationStoped(SpinResult spinResult)
		{
			TopViewPort topViewPort = FindObjectOfType<TopViewPort>();
			topViewPort.DestroyFixedItemImages(null);
			base.OnRotationStoped(spinResult);
		}
	}
}
