/*
 * Marks a spot where a prefab is spawned later. load instantiates prefabLink at this transform's
 * world pose as a sibling, first asking a PrefabReplacer on the link for a substitute. activate
 * loads if nothing has been spawned yet and activates the spawn's PropLayeringObject. It then
 * clears both references and destroys this placeholder 0.4 seconds later, so each placeholder is
 * used up by one activate.
 */
using UnityEngine;

public class PrefabTransform : MonoBehaviour {
    [SerializeField]
    protected GameObject prefabLink;
    protected GameObject spawnedObject;
	protected string status;
    public bool isTutorialTargetable = false;

    public void setPrefabLink(GameObject _prefabLink) {
        prefabLink = _prefabLink;
    }
	
	public virtual void load(bool _isFirstRoom = false){
        Transform parentTransform = transform;
        if(prefabLink == null){
            return;
        }
		PrefabReplacer replacer = prefabLink.GetComponent<PrefabReplacer>();
		if(replacer != null){
			// The substitute overwrites prefabLink. A null result, as from a loader with no prefab
			// for this device, leaves nothing to spawn.
			prefabLink = replacer.getPrefab();
		}
        
		if(prefabLink == null){
            return;
		}

        spawnedObject = (GameObject)Instantiate(prefabLink, parentTransform.position, parentTransform.rotation);
        Transform trans = spawnedObject.transform;

        // Parenting to this transform and then to its parent leaves the spawn as a sibling at the
        // same world pose.
        trans.parent = parentTransform;
        trans.parent = parentTransform.parent;
		
		// activate passes true, so a prop spawned from there has its layering activated inside
		// load.
		if (_isFirstRoom) {
			PropLayeringObject layer = spawnedObject.GetComponent<PropLayeringObject>();
			if (layer != null) {
				layer.activate();
			}
		}
        if (isTutorialTargetable) { 
            spawnedObject.AddComponent<PropTutorialTargetable>();
        }
    }
    
    public void activate(){
        // When nothing was loaded earlier, load(true) spawns the prop and activates its layering
        // in one step. The layering call further down is skipped on that path.
        if (spawnedObject == null) {
            load(true);
            
            if (spawnedObject == null) {
                prefabLink = null;
                spawnedObject = null;
                Destroy(this.gameObject, 0.4f);
                return;
            }
            prefabLink = null;
            spawnedObject = null;
            Destroy(this.gameObject, 0.4f);
            return;
        }
        PropLayeringObject layer = spawnedObject.GetComponent<PropLayeringObject>();
        if (layer != null) {
            layer.activate();
        }
        prefabLink = null;
        spawnedObject = null;
        Destroy(this.gameObject, 0.4f);
    }
}
