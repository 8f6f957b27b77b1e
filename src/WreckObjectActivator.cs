/*
 * Deactivates its object as soon as it wakes.
 */
using UnityEngine;

public class WreckObjectActivator : MonoBehaviour {

	void Awake() {
		
		gameObject.SetActive(false);
	}
}
