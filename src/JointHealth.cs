/*
 * Car part that zeroes its joint's break force on death, before the shared part death notifies the
 * car and removes the component.
 */
using UnityEngine;

/// <summary>
/// Breaks the joint at 0 health.
/// </summary>
public class JointHealth : CarPartHealth
{
	[SerializeField]
	private Joint myJoint;
	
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
		
		if(currentHealth <= 0)
		{
			die();
		}
	}
}
