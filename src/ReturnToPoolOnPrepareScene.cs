/*
 * Returns this object to the break pool when OnPrepareScene is invoked on it.
 */
using UnityEngine;

public class ReturnToPoolOnPrepareScene : MonoBehaviour {
	
	private void OnPrepareScene () {
		PropBreakPool.returnToPool(gameObject);
    }
}
