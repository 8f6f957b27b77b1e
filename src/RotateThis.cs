using UnityEngine;

/// <summary>
/// Turns its transform by rotationSpeed degrees a second around the local axes.
/// </summary>
public class RotateThis : MonoBehaviour
{
	public Vector3 rotationSpeed;

	void Update()
	{
		transform.Rotate( rotationSpeed * Time.deltaTime );
	}
}
