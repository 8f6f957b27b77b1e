/*
 * Destroys its object when the OnPrepareScene message reaches it.
 */
using UnityEngine;

public class DestroyOnPrepareScene : MonoBehaviour {
	void OnPrepareScene(){
		Destroy(gameObject);
	}

}
