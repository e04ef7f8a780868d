/*
 * Free-scene UI controller whose OnEnable only defers to the base.
 */
using UnityEngine;

namespace TalviVan.dragonsdeluxe
{
	public class DragonsDeluxeFreeUILogicController : FreeUILogicController {

		protected override  void OnEnable(){
			base.OnEnable ();
		}
        
	}
}
