/*
 * Customizes the normal scene. Init deletes any FeatureButton object left over from the free
 * scene, and ShowFreeTriggerPanel picks the panel for a new free spin award. With 20 or more spins
 * it opens the choose panel marked as a fresh trigger. With 1 to 19 it opens the normal trigger
 * panel, and with 0 it shows nothing. Both shown cases reset the stored type to normal and the
 * super count to 0, and disable the spin button until the panel acts.
 */
using TalviVan;
using UnityEngine;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoNormalUILogicController : NormalUILogicController
	{
		private GameObject chooseFreeSpinPanel;
		private GameObject normalFreeSpinPanel;

		protected override void Init()
		{
			base.Init();

			// Matches the name GoldenRhinoFeatureButton gives its object in Start.
			Transform featurebtn = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent,"FeatureButton");

			if (featurebtn != null) 
			{
				Destroy (featurebtn.gameObject);
			}
		}

		protected override void ShowFreeTriggerPanel(SpinResult result)
		{
			if(ThemeSession.Instance.FreeSpinCount() >= 20)
			{
				chooseFreeSpinPanel = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/choose_triger_free"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				chooseFreeSpinPanel.transform.SetAsLastSibling();
				chooseFreeSpinPanel.AddComponent<GoldenRhinoChooseFreeSpin>().IsFrist(true);

				SetFreeSpinType(false);
				SetSuperFreeSpinCount(0);
				BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_DISABLE);
			}
			else if ( 0 < ThemeSession.Instance.FreeSpinCount() ) 
			{
				normalFreeSpinPanel = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/normal_trigger_free"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				normalFreeSpinPanel.transform.SetAsLastSibling();
				// GoldenRhinoSlotsClasses maps this type to GoldenRhinoTriggerFreeSpin.
				normalFreeSpinPanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());

				SetFreeSpinType(false);
				SetSuperFreeSpinCount(0);
				BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_DISABLE);
			}
		}

		void SetSuperFreeSpinCount(int value)
		{
			PlayerPrefs.SetInt("GoldenRhinoSuperFreeSpinCount",value);
		}

		void SetFreeSpinType(bool isfree)
		{
			int freeType = isfree ? 1 : 0;
			PlayerPrefs.SetInt("GoldenRhino_freespin_type",freeType);
		}
	}
}
