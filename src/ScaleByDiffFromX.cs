/*
 * Shrinks the object as it moves away from the world origin: full size at the origin, a tenth at
 * the distance of the screen's right edge.
 */
using UnityEngine;

public class ScaleByDiffFromX : MonoBehaviour 
{
	Vector3 minScale;
	Vector3 maxScale;
	
	float maxMagnitude;
	// Use this for initialization
	void Start () 
	{
		minScale = transform.localScale * 0.1f;
		maxScale = transform.localScale;
		Vector3 edge = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f,0));
		maxMagnitude = Vector3.Distance(edge, Vector3.zero);	
	}
	
	// Update is called once per frame
	void Update () 
	{
		var distance = Vector3.Distance(transform.position, Vector3.zero);
		// Lerp clamps, so past that distance the scale stays at a tenth.
		transform.localScale = Vector3.Lerp(maxScale, minScale, distance / maxMagnitude);
	}
}
