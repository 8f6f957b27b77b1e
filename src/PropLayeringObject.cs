/*
 * Records an object's own layer and swaps its whole hierarchy between that layer and layer 31.
 * activate restores the recorded layer, and deactivate parks the hierarchy on layer 31.
 */
using UnityEngine;

public class PropLayeringObject : MonoBehaviour { 

    public Transform[] transforms;
    public int myLayer;
	
	protected virtual void Awake () {
        if (!Application.isPlaying) {
            readLayer();
        } else {

        }
	}

    public virtual void readLayer() {
        transforms = transform.GetComponentsInChildren<Transform>();
        // An object already on layer 31 records 13 instead, so activate never leaves it on layer
        // 31.
        if (gameObject.layer != 31) {
            myLayer = gameObject.layer;
        } else {
            myLayer = 13;
        }
        deactivate();
    }

	protected virtual void setLayers(int layer) {		
		for (var i = 0; i < transforms.Length; i++){
			if (transforms[i] != null) {
			transforms[i].gameObject.layer = layer;	}
		}
	}
	
	public virtual void activate(){
		setLayers(myLayer);
	}
	
	public virtual void deactivate(){
		setLayers(31);
	}
}
