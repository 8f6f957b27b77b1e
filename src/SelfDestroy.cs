/*
 * Destroys its game object time seconds after Awake, through Invoke by method name.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {
	[SerializeField]
	private float time;
	
	void Awake () {
		Invoke("destroy", time);
	}
	
	void destroy(){
		Destroy(this.gameObject);
	}
}
