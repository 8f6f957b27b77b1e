/*
 * Door whose hinge loosens in stages as health drops. Below 70% of max the spring is retargeted to
 * 45 with spring 200 and damper 10. Below 40% the spring is switched off, and at zero the joint's
 * break force is set to 0.
 */
using UnityEngine;

public class DoorHealth : CarPartHealth
{
	[SerializeField]
	private HingeJoint myJoint;
	
	private bool doorReleased = false;
	private bool springAlive = true;
	
	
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
		base.changeHealthBy (_change);
		
		if (!doorReleased)
		{
			// Example: with max 100, the first hit that leaves 69 or less releases the door, and
			// this happens only once.
			if (currentHealth < maxHealth * 0.7f)
				releaseDoor();
		}
		if (currentHealth < maxHealth * 0.4f)
			killSpring();
		
		if(currentHealth <= 0)
		{
			die(); 
		}
	}
	
	private void killSpring()
	{
		if(springAlive && myJoint != null)
		{
			springAlive = false;
			myJoint.useSpring = false;
		}
	}
	
	private void releaseDoor()
	{
		doorReleased = true;
		
		if(myJoint != null)
		{
			JointSpring spr = myJoint.spring;
			spr.targetPosition = 45f;
			spr.spring = 200;
			spr.damper = 10;
			myJoint.spring = spr;
		}
	}
}
