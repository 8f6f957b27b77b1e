using UnityEngine;

/// <summary>
/// Breaks the joint at 0 health. The change is applied here and again by the base call.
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
		currentHealth += _change;
		currentHealth = Mathf.Clamp(currentHealth,0,maxHealth);
		base.changeHealthBy (_change);
		
		if(currentHealth <= 0)
		{
			die();
		}
	}
}
