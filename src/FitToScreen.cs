/*
 * Scales the object to the main camera's viewport width and height in world units, each divided by
 * divider. It then centres the object at depth 450 in front of the camera.
 */
using UnityEngine;

public class FitToScreen : MonoBehaviour {
    public float divider = 1.17f;
    
    void Start() {
        Camera c = Camera.main;
		Vector3 bottomLeft = c.ViewportToWorldPoint(new Vector3(0,0,0));
		Vector3 bottomRight = c.ViewportToWorldPoint(new Vector3(1,0,0));
		Vector3 topLeft = c.ViewportToWorldPoint(new Vector3(0,1,0));
		 
		// Example: a viewport 11.7 units wide with divider 1.17 gives an x scale of 10.
		float width = Vector3.Distance(bottomLeft, bottomRight) / divider;
		float height = Vector3.Distance(bottomLeft, topLeft) / divider;
        
		transform.localScale = new Vector3(width, height, 1);
        
        transform.position = c.ViewportToWorldPoint(new Vector3(.5f, .5f, 450));
	}  
}
