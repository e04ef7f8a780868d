using System;

namespace TalviVan.rioparty{
	public class RioPartySlotsClasses:SlotsClasses{
		/// <summary>
		/// Returns false, so this theme reports as not ready.
		/// </summary>
		protected override bool IsReady(){
			return false;
		}
		public override Type GetRotationUnitHelper(){
			return typeof(RotationUnitHelper02);
		}
		public override Type GetTriggerFreeSpin(){
			return typeof(RioPartyTriggerFreeSpin);
		}
		public override Type GetNormalUILogicController(){
			return typeof(RioPartyNormalUILogicController);
		}
	}	
}
