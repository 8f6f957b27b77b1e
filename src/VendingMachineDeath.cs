/*
 * Health for a vending machine whose death frees the rigidbodies of its joints to fall under
 * gravity. It then removes the joints and the coin spawner components, and finally removes itself.
 */
using UnityEngine;

public class VendingMachineDeath : AbstractHealth
{
	[SerializeField]
	private Joint[] myJoints;
	[SerializeField]
	private VendingMachineCoinSpawnr[] coinsSpanwers;


	public override void Awake ()
	{
		base.Awake ();
	}

	
	public override void die()
	{
		for ( int i = 0; i < myJoints.Length; i++ )
		{
			// Every joint entry needs a rigidbody; each one gets half its speed, mass 60, drag 1
			// and gravity.
			myJoints[i].rigidbody.constraints = RigidbodyConstraints.None;
			myJoints[i].rigidbody.velocity = myJoints[i].rigidbody.velocity / 2;
			myJoints[i].rigidbody.mass = 60;
			myJoints[i].rigidbody.drag = 1;
			myJoints[i].rigidbody.angularDrag = 0.7f;
			myJoints[i].rigidbody.useGravity = true;

			Destroy(myJoints[i]);
		}

		for ( int i = 0; i < coinsSpanwers.Length; i++ )
		{
			Destroy(coinsSpanwers[i]);
		}

		Destroy(this);
	}
	
	public override void changeHealthBy (int _change)
	{
		currentHealth += _change;
		currentHealth = Mathf.Clamp(currentHealth,0,maxHealth);
		
		if(currentHealth <= 0)
		{
			die(); 
		}
	}
}
