/*
 * Spawns an explosion at height 0.2 under the object, then removes the object.
 */
using UnityEngine;

public class ExplosiveDeath : AbstractDeath
{
	public override void die()
	{
		Vector3 position = new Vector3(transform.position.x, 0.2f, transform.position.z);
		
		EffectLibrary.CreateExplosion(position);
		
		base.die();	
	}
}
