/*
 * Declares a class with nothing but an empty parameterless constructor.
 */
using UnityEngine;

class LocalStorage {
	

	public LocalStorage() {
	}

}
