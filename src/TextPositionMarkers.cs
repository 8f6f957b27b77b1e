/*
 * Returns the 2D point of the marker chosen by index.
 */
using UnityEngine;

public class TextPositionMarkers : MonoBehaviour 
{
	[SerializeField]
	Transform[] markers;

	public Vector3 getPosition(int index)
	{
		return Lantalin.ConvertT3DtoT2DPoint(markers[index].position);
	}

}
