using System;

namespace TalviVan.rioparty{
	public class RioPartySlotsClasses:SlotsClasses{
		protected override bool IsReady(){
			return true;
		}
		public override Type GetRotationUnitHelper(){
			return typeof(RotationUnitHelper02);
		}
		public override Type GetTriggerFreeSpin(){
			return typeof(RioPartyChooseFreeSpin);
		}
		public override Type GetNormalUILogicController(){
			return typeof(RioPartyNormalUILogicController);
		}
	}	
}
