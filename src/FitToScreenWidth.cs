/*
 * Scales the object to the camera's viewport width divided by divider and takes its height from
 * aspect. It then centres the object at depth 450, using the main camera when no camera is
 * assigned.
 */
using UnityEngine;

public class FitToScreenWidth : MonoBehaviour {
    public Camera c;
    public float divider = 1.17f;
	public float aspect = 1.0f;
	
    void Start() {
        if(c == null){
			c = Camera.main;
		}
		Vector3 v1 = c.ViewportToWorldPoint(new Vector3(0,0,0));
		Vector3 v2 = c.ViewportToWorldPoint(new Vector3(1,0,0));
		
		float width = Vector3.Distance(v1, v2) / divider;
		// Example: a width of 10 with aspect 2 gives a height of 5.
		float height = width / aspect;
        
		transform.localScale = new Vector3(width, height, 1);
        
        transform.position = c.ViewportToWorldPoint(new Vector3(.5f, .5f, 450));
	}  
}
