using UnityEngine;
using System.Collections.Generic;

public static class GameObjectTools {

	public static GameObject[] getFirstLevelChildren(Transform _parent) {
		var parameterCount = _parent.childCount;
		// Early exit for childless parents avoids creating the list.
		if (parameterCount < 1)
			return new GameObject[0];

		List<GameObject> parameters = new List<GameObject>();

		foreach (Transform pChild in _parent) {

			// Skip the parent itself.
			if (pChild == _parent)
				continue;
			parameters.Add(pChild.gameObject);
		}
		return parameters.ToArray();
	}

}
