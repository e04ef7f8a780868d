/*
 * Before the base switch to the free scene, calls ReplaceItemImageOnChangeScene for 1 with the
 * free_wild_id saved in PlayerPrefs, or 1 when unset.
 */
using UnityEngine;

namespace TalviVan.dragonsdeluxe
{
	public class DragonsDeluxeNormalUILogicController : NormalUILogicController {
		protected override void OnEnable(){
			base.OnEnable ();
		}
		
		public override void SwitchFreeScene()
		{
			RotationController.Instance.ReplaceItemImageOnChangeScene(1, PlayerPrefs.GetInt("free_wild_id", 1));

			base.SwitchFreeScene();
		}

	}

}
