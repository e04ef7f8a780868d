/*
 * Normal-scene UI logic for RioParty, unchanged from NormalUILogicController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.rioparty{
	public class RioPartyNormalUILogicController:NormalUILogicController{
	}
}
