/*
 * Prop health whose death only destroys the object, skipping the base death steps.
 */
using UnityEngine;

public class WindowHealth : PropHealth
{
	public override void die()
	{
		Destroy(gameObject);
	}
}
