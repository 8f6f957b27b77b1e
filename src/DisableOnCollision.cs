/*
 * Hides the object by turning off its collider and renderer, where present, while leaving it
 * active.
 */
using UnityEngine;

public class DisableOnCollision : MonoBehaviour
{
	private void disableOnCollision()
	{
		if (collider != null) { collider.enabled = false; }
		if (renderer != null) { renderer.enabled = false; }
	}
}
