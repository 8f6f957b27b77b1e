/*
 * Prop health that shows hit particles for damage above 3. On death it stops its coroutines and
 * destroys the whole object.
 */
using UnityEngine;

public class PropHealth : AbstractHealth 
{
	private bool m_affectBuildUp = true;

	public bool affectBuildUp
	{
		get {return m_affectBuildUp;}
		set {m_affectBuildUp = value;}
	}

	public override void die()
	{
		base.die();

		StopAllCoroutines();

		Destroy(gameObject);
	}
	
	public override void changeHealthBy (int _change)
	{
		if (isInvulnerable)
			return;
		
		base.changeHealthBy (_change);

		// Heals, and hits of 3 or less, show no particles.
		if (_change < -3 )
		{
			explodeParticles();
		}
	}
	
	private void explodeParticles()
	{
		DamageParticles dp = gameObject.GetComponent<DamageParticles>();
		if (dp != null)
		{
			dp.explodeParticles();
		}
	}
}
