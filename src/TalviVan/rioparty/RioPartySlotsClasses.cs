/*
 * Registers the RioParty types. IsReady always returns true, scatters use
 * AnyScatterRotationUnitHelper, and the free-spin trigger is the choose panel
 * RioPartyChooseFreeSpin.
 */
using System;

namespace TalviVan.rioparty{
	public class RioPartySlotsClasses:SlotsClasses{
		protected override bool IsReady(){
			return true;
		}
		public override Type GetRotationUnitHelper(){
			return typeof(AnyScatterRotationUnitHelper);
		}
		public override Type GetTriggerFreeSpin(){
			return typeof(RioPartyChooseFreeSpin);
		}
		public override Type GetNormalUILogicController(){
			return typeof(RioPartyNormalUILogicController);
		}
	}	
}
