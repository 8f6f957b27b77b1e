/*
 * Spawns the Nuke2 effect at the object's position, lifted to height 0.5, with its rotation.
 */
using UnityEngine;

public class NukeDeath : AbstractDeath
{
	public override void die()
	{
		GameObject go = 
			EffectLibrary.getObject("Nuke2", new Vector3(transform.position.x, 0.5f, transform.position.z), transform.rotation, true);
	}
}
