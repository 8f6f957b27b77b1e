/*
 * Base for components on a prefab link that supply the prefab to spawn in its place;
 * PrefabTransform.load asks for it through getPrefab.
 */
using UnityEngine;


public abstract class PrefabReplacer : MonoBehaviour{

	public abstract  GameObject getPrefab();
	
}
