/*
 * Car part that frees rotation about its joint's X axis once health falls below 35% and breaks the
 * joint at zero.
 */
using UnityEngine;

public class RoofDeath : CarPartHealth
{
	[SerializeField]
	private ConfigurableJoint myJoint;

	private bool wheelReleased = false;

	public override void die()
	{
		if (myJoint != null)
		{
			myJoint.breakForce = 0;
		}
		
		base.die();
	}
	
	
	public override void changeHealthBy (int _change)
	{
		// Applies the change itself without the base checks, so no die broadcast and no particles
		// come from here.
		currentHealth += _change;
		currentHealth = Mathf.Clamp(currentHealth,0,maxHealth);
		
		if (!wheelReleased)
		{
			if (currentHealth < maxHealth * 0.35f)
				releaseAxis();
		}
		
		if(currentHealth <= 0)
		{
			die(); 
		}
	}
	
	
	private void releaseAxis()
	{
		wheelReleased = true;
		
		if(myJoint != null)
		{
			myJoint.angularXMotion = ConfigurableJointMotion.Free;
		}
	}
}
