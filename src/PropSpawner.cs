/*
 * Instantiates the prefab at this object's position and rotation as a child of it, then removes
 * this spawner component.
 */
using UnityEngine;

public class PropSpawner : MonoBehaviour { 
	public GameObject prefab;

    public void Awake() { 
		var instance = (GameObject) Instantiate(prefab, transform.position, transform.rotation) ;
		instance.transform.parent = transform;
		Destroy(this);
	}
}
