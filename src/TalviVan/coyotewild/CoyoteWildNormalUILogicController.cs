/*
 * Before the base switch to the free scene, calls ReplaceItemImageOnChangeScene for each pair (i,
 * i + 12) with i from 0 to 11.
 */
using UnityEngine;

namespace TalviVan.coyotewild
{	
	public class CoyoteWildNormalUILogicController : NormalUILogicController {
        public override void SwitchFreeScene()
        {
            for (int i = 0; i < 12 ; i++){
            	RotationController.Instance.ReplaceItemImageOnChangeScene(i, i + 12);
            }
            
            base.SwitchFreeScene();
        }
    }
}
