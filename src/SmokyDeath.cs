/*
 * Spawns smoke at height 3 above the object's spot, then removes the object.
 */
using UnityEngine;

public class SmokyDeath : AbstractDeath
{
	public override void die()
	{
		Vector3 position = new Vector3(transform.position.x, 3f, transform.position.z);
		
		EffectLibrary.CreateSmoke(position);
		
		base.die();	
	}
}
