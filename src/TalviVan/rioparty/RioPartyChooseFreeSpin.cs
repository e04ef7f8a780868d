using UnityEngine;

namespace TalviVan.rioparty{
	/// <summary>
	/// Empty component for this theme.
	/// </summary>
	public class RioPartyChooseFreeSpin:MonoBehaviour{
	}
}
