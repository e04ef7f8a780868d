/*
 * Lets a UI object draw at a chosen order by giving it its own overriding Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan {
	public class UGUIOrder : MonoBehaviour {

		public int order;

		public void DoSorting(int order) {
			Canvas canvas = GetComponent<Canvas>();

			if(canvas == null ) canvas = gameObject.AddComponent<Canvas>();

			// Without overrideSorting, a nested Canvas uses its parent's order and ignores
			// sortingOrder.
			canvas.overrideSorting = true;

			canvas.sortingOrder = order;
		}
	}
}
