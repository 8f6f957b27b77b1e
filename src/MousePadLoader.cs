using UnityEngine;

/// <summary>
/// Supplies the high-quality mouse mat prefab, loaded from Resources on the first request and only
/// when performanceTier is above 1, and cached in statics shared by all instances. getPrefab
/// returns the cache, which can be null. activate spawns the prefab as a sibling at this
/// transform's pose and activates its layering, or destroys this object when there is no prefab.
/// </summary>
public class MousePadLoader : PrefabReplacer{
	
	 private static bool checkOnce = true;
	 private static GameObject myPrefab;
	
	 public void activate(){
        if (checkOnce) {
            checkOnce = false;
            // Because the flag is static, the first call from any instance fixes the result for
            // all later calls.
            if (TheDevice.performanceTier > 1) {
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_mousemat_highquality", typeof(GameObject));
			}
        }
		//remove self if no prefab
        if(myPrefab == null){
			Destroy(gameObject);
            return;
        }
        
        Transform parentTransform = transform;
	    GameObject newChild = (GameObject)Instantiate(myPrefab);
        Transform trans = newChild.transform;
	    // Zeroed locals under this transform copy its pose, and re-parenting keeps that world
	    // pose.
	    trans.parent = parentTransform;
	    trans.localPosition = Vector3.zero ;
	    trans.localRotation = Quaternion.identity;
	    trans.localScale = Vector3.one;
	    trans.parent = parentTransform.parent;
		
		newChild.GetComponent<PropLayeringObject>().activate();
    }
	
	public override GameObject getPrefab() {
        if (checkOnce) {
            checkOnce = false;
            if (TheDevice.performanceTier > 1) {
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_mousemat_highquality", typeof(GameObject));
			}
        }
		return myPrefab;
	}
}
