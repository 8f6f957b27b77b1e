using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// Runs a list of PrefabLoaders one at a time, from the last index down to 0. Each loader starts
/// after the previous one raises loadingComplete, and masterLoaderComplete is raised when index 0
/// finishes. currentLoaderIndex holds the loader in progress and reaches -1 once all are done.
/// activateNow then turns on the extra objects and activates every loader across frames; if loading
/// is unfinished, forceInstantLoad completes everything at once. Both paths end by destroying this
/// component.
/// </summary>
public class MasterLoader : MonoBehaviour {

    [SerializeField]
    private PrefabLoader[] loaders;
    
    [SerializeField]
    private GameObject[] nonPropObjectsToActivate;

    private int currentLoaderIndex;
    
    public event System.Action masterLoaderComplete;
	
    public void setAdditionalActivations(GameObject[] _nonPropObjectsToActivate){
        nonPropObjectsToActivate = _nonPropObjectsToActivate;
    }
	
	public void setLoaders(PrefabLoader[] _loaderArray){
		loaders = _loaderArray;
	}
    
     public void Awake() {
        // Loading begins from the last loader; an index of -1 means every loader has finished.
        currentLoaderIndex = loaders.Length - 1;
    }
    
    public void activateNow() {
        if (isCompletelyLoaded()) {
            StartCoroutine(activateAllLoaded());
        }
        else {
            forceInstantLoad();
        }
    }
    
    public bool isCompletelyLoaded() {
        return (currentLoaderIndex == -1);
    }
    
    

    private IEnumerator activateAllLoaded() {
        for (int i = nonPropObjectsToActivate.Length - 1; i > -1; i--) {
            nonPropObjectsToActivate[i].SetActive(true);
        }
        
        //activate in reverse order -- hopefully will cause the following situation to be favored
        //  close range objects initialize first, since they tend to be lower number
        //  landmarks initialize next, since they tend to be higher number
        for (int i = loaders.Length - 1; i > -1; i--) {
            // A frame passes before each index divisible by 3. With 7 loaders, indices 6, 3 and 0
            // each wait one frame before activating.
            if (i % 3 == 0) {
                yield return null;
            }
            loaders[i].activateAllLoaded();
        }
        destroySelf();
    }
    
    public void startLoading() {
        loadNextAndWaitForCompletion();
    }
    
    private void loadNextAndWaitForCompletion() {
        // An empty list counts as fully loaded, and the component removes itself without raising
        // masterLoaderComplete.
        if (loaders.Length < 1) {
            currentLoaderIndex = -1;   //consider initialization complete
			Debug.LogWarning("Empty MasterLoader, no PrefabLoaders.");
			destroySelf();
            return;
        }
        
        PrefabLoader currentLoader = loaders[currentLoaderIndex];
        // Removing the handler before adding it keeps a single subscription if this loader was
        // already hooked.
        currentLoader.loadingComplete -= singleLoaderComplete;
        currentLoader.loadingComplete += singleLoaderComplete;
        currentLoader.startDelayedLoading();
    }
    
    private void singleLoaderComplete(PrefabLoader _completedLoader) {
        // Unhooking means a later completion from the same loader cannot decrement the index
        // again.
        _completedLoader.loadingComplete -= singleLoaderComplete;
        
        //activate next PrefabLoader
        currentLoaderIndex--;
        
        // After index 0 finishes the index is -1, which isCompletelyLoaded reports as done.
        if (currentLoaderIndex < 0) {
            if (masterLoaderComplete != null) {
                masterLoaderComplete();
            }
        }
        else {
            loadNextAndWaitForCompletion();
        }
    }
    
    
    public void forceInstantLoad() {
        StopAllCoroutines();
        
        for (int i = nonPropObjectsToActivate.Length - 1; i > -1; i--) {
            nonPropObjectsToActivate[i].SetActive(true);
        }
        
        PrefabLoader currentLoader;
        
        //activate threads started in reverse order
        for (int i = loaders.Length - 1; i > currentLoaderIndex; i--) {
            currentLoader = loaders[i];
            currentLoader.activateAllLoaded();
        }
        
        //activate unstarted threads in order
        for (int i = currentLoaderIndex; i > -1; i--) {
            currentLoader = loaders[i];
            currentLoader.loadingComplete -= singleLoaderComplete;
            currentLoader.forceInstantLoad();
            currentLoaderIndex = i - 1;
        }
        
        destroySelf();
    }
    
    private void destroySelf() {
        StopAllCoroutines();
        Destroy(this);
    }
}
