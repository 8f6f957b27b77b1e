using UnityEngine;

/// <summary>
/// Sends activate and deactivate on to child layerers instead of relayering its own hierarchy.
/// </summary>
public class PropSubLayeringObject : PropLayeringObject {
	public PropLayeringObject[] subLayerers;

    protected override void Awake(){
        if (!Application.isPlaying) {//Hack to get around layers being set when instantiating a prop in the editor
            // The array includes this component itself, because GetComponentsInChildren searches
            // the object's own components too; activate and deactivate skip it.
            subLayerers = gameObject.GetComponentsInChildren<PropLayeringObject>();
        } else {
            
        }
    }

    public override void activate() {
		for (int i = 0; i < subLayerers.Length; i++){
			if (subLayerers[i] != this)
				subLayerers[i].activate();
		}
	}

    public override void readLayer() { }
    protected override void setLayers(int layer) { }

    public override void deactivate() {
		for (int i = 0; i < subLayerers.Length; i++){
			if (subLayerers[i] != this)
				subLayerers[i].deactivate();
		}
	}
}
