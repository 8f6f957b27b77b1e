using UnityEngine;

public class DrawForward : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Draws a 10-unit ray along forward; visible in the Scene view only.
		Debug.DrawRay(transform.position, transform.forward*10);
	}
}
