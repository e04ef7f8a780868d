/*
 * Pairs a dragon animation's transform with the reel column it covers; both are read-only after
 * construction.
 */
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonImage {

		public DragonImage(Transform transform, int colum){
			trans = transform;
			col = colum;
		}

		public Transform trans { get; private set; }

		public int col { get; private set; }
	}
}
