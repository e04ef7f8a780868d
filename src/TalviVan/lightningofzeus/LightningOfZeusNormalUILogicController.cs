/*
 * Mirrors the free spin controller for normal play. Init shrinks the play bar's base panel to 0.97
 * of its scale, a reel stop first clears the TopViewPort's fixed item images, and OnRotationStart
 * only calls the base.
 */
using UnityEngine;

namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusNormalUILogicController : NormalUILogicController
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
		public override void OnRotationStart()
		{
			base.OnRotationStart();
		}

	}
}
