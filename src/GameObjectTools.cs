/*
 * Returns a transform's direct children as game objects; enumerating a Transform yields only
 * direct children, and a transform with none gives an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectTools {

	public static GameObject[] getFirstLevelChildren(Transform _parent) {
		var childCount = _parent.childCount;
		if (childCount < 1)
			return new GameObject[0];

		List<GameObject> children = new List<GameObject>();

		foreach (Transform pChild in _parent) {

			// Skip the parent itself.
			if (pChild == _parent)
				continue;
			children.Add(pChild.gameObject);
		}
		return children.ToArray();
	}

}
