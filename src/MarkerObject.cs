/*
 * Tags a transform as the top or bottom marker that SelectionEffect reads.
 */
using UnityEngine;

public class MarkerObject : MonoBehaviour 
{
	public enum MarkerPosition
	{
		top,
		bottom
	}

	[SerializeField]
	MarkerPosition myPosition;

	public MarkerPosition getPosition()
	{
		return myPosition;
	}
}
