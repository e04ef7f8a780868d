/*
 * During Lightning of Zeus free spins, passes item IDs 2 and 13 to each spin result's ReplaceItems
 * before the base controller handles the result. Null results are ignored.
 */
using UnityEngine;


namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusController : ThemeController
	{
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void Start()
		{
			base.Start();
		}

		protected override void OnSpinResult(SpinResult spinResult)
		{
			if (spinResult == null) return;
			if (ThemeSession.Instance.IsFreeSpin() &&
			    ThemeConfigPool.GetCurrentConfig().PlayingName.ToLower() == "lightningofzeus")
			{
				spinResult.ReplaceItems(2, 13);
			}

			base.OnSpinResult(spinResult);
		}
	}
}
