/*
 * When a rotation starts, first reparents any pending dragon animations onto their columns, then
 * runs the classic start.
 */
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneRotationController : ClassicRotationController {
		protected override void OnStartRotation(){
			DragonsFortune.PushDragonAnimationToView ();
			base.OnStartRotation ();
		}
	}
}
