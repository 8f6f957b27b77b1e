/*
 * Scales this object uniformly by Lantalin's screen scale factor at start.
 */
using UnityEngine;

public class SlideParent : MonoBehaviour
{
	float offset;
	[SerializeField]
	T2DButton[] cards;
	// Use this for initialization
	void Start ()
	{
		transform.localScale = Vector3.one * Lantalin.screenScaleFactor;
	}

	void updateDelta(float deltax)
	{
	}
}
