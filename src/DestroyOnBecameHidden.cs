/*
 * Destroys the object if its first renderer is hidden at start, or once its renderer stops being
 * visible.
 */
using UnityEngine;
public class DestroyOnBecameHidden : MonoBehaviour {
	void Start(){
		Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
		if(!renderer.isVisible){
			Destroy(gameObject);
		}
	}

	void OnBecameInvisible() {
		Destroy(gameObject);
	}
}
