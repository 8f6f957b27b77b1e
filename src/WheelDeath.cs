/*
 * Car part whose joint becomes free to rotate on all three axes once health falls below 60% of
 * max, and whose joint breaks at zero health.
 */
using UnityEngine;

public class WheelDeath : CarPartHealth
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
		currentHealth += _change;
		currentHealth = Mathf.Clamp(currentHealth,0,maxHealth);
		
		if (!wheelReleased)
		{
			// Example: with max 100, the first hit that leaves 59 or less frees the axes, and this
			// happens only once.
			if (currentHealth < maxHealth * 0.6f)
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
			myJoint.angularZMotion = ConfigurableJointMotion.Free;
			myJoint.angularXMotion = ConfigurableJointMotion.Free;
			myJoint.angularYMotion = ConfigurableJointMotion.Free;
		}
	}
}
