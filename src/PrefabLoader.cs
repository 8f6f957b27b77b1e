using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a list of PrefabTransforms from the last index down, one or two per frame, then raises
/// loadingComplete; activation is a separate step. lastLoadedIndex starts at the list length,
/// meaning nothing has been loaded, and follows the lowest index loaded so far. forceInstantLoad
/// stops the coroutine, activates every entry and reports completion. activateAllLoaded activates
/// every entry and removes this component.
/// </summary>
public class PrefabLoader : MonoBehaviour {

	[SerializeField]
	protected PrefabTransform[] prefabData;
	protected int lastLoadedIndex;
	protected string status;
    
    public event System.Action<PrefabLoader> loadingComplete;
	
	public void setPrefabTransformArray(PrefabTransform[] _dataArray){
        prefabData = _dataArray;
    }
    
    
    public void Awake() {
        lastLoadedIndex = prefabData.Length;
    }
	
    public virtual void activateAllLoaded(){
        for (int i = prefabData.Length - 1; i > -1; i--) {
            prefabData[i].activate();
        }
        
        Destroy(this);
    }
    
    public virtual void startDelayedLoading() {
        StartCoroutine(loadOneByOne());
    }
    
    public virtual void forceInstantLoad() {
        StopAllCoroutines();
        
        // When nothing has been loaded yet, start from the top so that the second loop covers
        // every entry.
        if (lastLoadedIndex >= prefabData.Length) {
            lastLoadedIndex = prefabData.Length - 1;
        }
        
        // Entries above lastLoadedIndex were loaded earlier. activate spawns any entry not yet
        // spawned, so both loops call the same method. Example: 6 entries with lastLoadedIndex 3
        // activate 5 and 4 here, then 3 down to 0 below.
        for (int i = prefabData.Length - 1; i > lastLoadedIndex; i--) {
             prefabData[i].activate();
        }
        
        for (int i = lastLoadedIndex; i > -1; i--) {
             prefabData[i].activate();
             lastLoadedIndex = i;
        }
        
        if (loadingComplete != null) {
            loadingComplete(this);
        }
        
    }
    
    protected void dispatchComplete() {
        if (loadingComplete != null) {
            loadingComplete(this);
        }
    }
    
    protected virtual IEnumerator loadOneByOne() {
        int lastIndex = prefabData.Length - 1;
        // An empty list loads nothing but still reports completion.
        if (lastIndex > -1) {
            prefabData[lastIndex].load();
            lastLoadedIndex = lastIndex;
            for (int i = lastIndex - 1; i > -1; i--) {
                // A frame passes before each even index. With 6 entries, the frames load 5, then 4
                // and 3, then 2 and 1, then 0.
                if (i % 2 == 0) {
                    yield return null;
                }
                prefabData[i].load();
                lastLoadedIndex = i;
            }
        }
        
        if (loadingComplete != null) {
            loadingComplete(this);
        }
    }
}
