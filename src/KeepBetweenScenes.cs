/*
 * Marks this object on waking so scene loads do not destroy it.
 */
using UnityEngine;

public class KeepBetweenScenes : MonoBehaviour {

	public void Awake(){
		Object.DontDestroyOnLoad(this);
	}
}
