/*
 * Points the play bar's free spin panels to this theme's prefabs and writes the extra spin count
 * into the retrigger panel.
 */
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoPlayBarUIController : PlayBarUIController 
	{
		protected override void Init() 
		{
			base.Init();

			// Both panels are loaded after base.Init, so they replace whatever the base set.
			FreeSpinCountPanel = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(
				EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/normal_trigger_free"
			);

			ChooseFreeSpinPanel = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(
				EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/choose_triger_free"
			);
		}

		public override void ShowRetriggerPanel(SpinResult result)
		{
			base.ShowRetriggerPanel(result);
			// GoldenRhinoExtraFreeSpin needs the result before its Start; other themes' panels take none.
			freeRetriggerPanel.SendMessage("SetSpinResult", result, SendMessageOptions.DontRequireReceiver);

			// GoldenRhinoExtraFreeSpin.Init writes the same value again in its Start.
			Text freeCount = TranformHelper.FindTransformWithName(freeRetriggerPanel.transform,"count").GetComponent<Text>();
			freeCount.text = result.FreeSpinCount.ToString();
		}
	}
}
