/*
 * Health for a player object; it looks up its Player record by instance id at Start.
 */
using UnityEngine;

public class PlayerHealth : AbstractHealth
{
	public Player playerReference;
	
	public void Start()
	{
		playerReference = GameModule.instance.getPlayerWithObjectId(gameObject.GetInstanceID());
	}

	public override void die()
	{
		base.die();
	}
}
