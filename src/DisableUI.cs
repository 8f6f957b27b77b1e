/*
 * At start, turns off the renderer of each scene object whose name equals an entry in the keyword
 * list.
 */
using UnityEngine;

public class DisableUI : MonoBehaviour {

	void Start () {

		Object[] objs = FindObjectsOfType(typeof(GameObject));
		
		string[] objectsToKeep = new string[]{"FSpriteEngine"};

		foreach(string keyword in objectsToKeep){
			foreach(Object o in objs){
				if(o.name == keyword){
					GameObject go = o as GameObject;
					go.renderer.enabled = false;
				}
			}
		}		
	}
}
