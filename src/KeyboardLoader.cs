/*
 * Supplies the keyboard prop prefab, loaded from Resources on the first request and only when
 * performanceTier is above 1, and cached in statics shared by every instance. getPrefab returns
 * the cache, which can be null. activate spawns the prefab in this transform's place as a sibling
 * and activates its PropLayeringObject, or destroys this object when there is no prefab.
 */
using UnityEngine;

public class KeyboardLoader : PrefabReplacer{
	
	 private static bool checkOnce = true;
	 private static GameObject myPrefab;
	
	 public void activate(){
        // The flag is static, so the first call from any instance decides the result for all later
        // calls. A low tier leaves myPrefab null from then on.
        if (checkOnce) {
            checkOnce = false;
            if (TheDevice.performanceTier > 1) {
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_keyboard", typeof(GameObject));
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
	    // Parenting first makes the zeroed local values copy this transform's pose; moving the
	    // child to the parent afterwards keeps that world pose.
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
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_keyboard", typeof(GameObject));
			}
        }
		return myPrefab;
	}
}
