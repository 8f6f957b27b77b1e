/*
 * Supplies the high-quality mouse prefab, loaded from Resources on the first request and only when
 * performanceTier is above 1, and cached in statics shared by all instances. getPrefab returns the
 * cache, which can be null. activate spawns the prefab as a sibling at this transform's pose and
 * activates its PropLayeringObject. Without a prefab it returns and leaves this object in place.
 */
using UnityEngine;

public class MouseLoader : PrefabReplacer{
	
	 private static bool checkOnce = true;
	 private static GameObject myPrefab;
	
	 public void activate(){
        if (checkOnce) {
            checkOnce = false;
            // The static flag makes the first call from any instance decide for all later ones.
            if (TheDevice.performanceTier > 1) {
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_mouse_highquality", typeof(GameObject));
			}
        }
        if(myPrefab == null){
            return;
        }
        
        Transform parentTransform = transform;
	    GameObject newChild = (GameObject)Instantiate(myPrefab);
        Transform trans = newChild.transform;
	    // The child takes this transform's pose through the zeroed locals, then keeps it in world
	    // space when it is re-parented to the parent.
	    trans.parent = parentTransform;
	    trans.localPosition = Vector3.zero;
	    trans.localRotation = Quaternion.identity;
	    trans.localScale = Vector3.one;
	    trans.parent = parentTransform.parent;
		
		newChild.GetComponent<PropLayeringObject>().activate();
    }

   public override GameObject getPrefab() {
        if (checkOnce) {
            checkOnce = false;
            if (TheDevice.performanceTier > 1) {
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_mouse_highquality", typeof(GameObject));
			}
        }
		return myPrefab;
	}
}
