/*
 * Returns either a monitor-on or a monitor-off prefab, both loaded once into statics shared by all
 * instances.
 */
using UnityEngine;

public class MonitorLoader : PrefabReplacer{
	
	 private static bool checkOnce = true;
	 private static GameObject onPrefab;
	 private static GameObject offPrefab;

	 
     public override GameObject getPrefab() {
        if (checkOnce) {
            checkOnce = false;
			
			onPrefab = (GameObject)Resources.Load("OfficeProps/ob_monitor_on", typeof(GameObject));
			offPrefab = (GameObject)Resources.Load("OfficeProps/ob_monitor_off", typeof(GameObject));
        }
		// The integer Range excludes 4, so 0 and 1 out of 0 to 3 pick the on prefab, a one-in-two
		// chance.
		if(UnityEngine.Random.Range(0, 4) <= 1){
			return onPrefab;
		}
		else{
			return offPrefab;
		}
	}
}
