/*
 * RioParty free-spin trigger with no changes; RioPartyChooseFreeSpin builds on it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalviVan.rioparty{
	public class RioPartyTriggerFreeSpin:TriggerFreeSpin{
	}
}
