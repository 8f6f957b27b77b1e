/*
 * Car part health that reports its death to its owner through carPartDestroyed, blackens the first
 * child renderer and removes only this component, so the part object stays in the scene.
 */
using System;
using UnityEngine;

public class CarPartHealth : AbstractHealth
{
	public event Action<CarPartHealth> carPartDestroyed;

	public override void die()
	{
		if ( carPartDestroyed != null )
			carPartDestroyed(this);

		Renderer partRenderer = GetComponentInChildren<Renderer>();
		if ( partRenderer != null )
			partRenderer.material.color = Color.black;
		
		Destroy(this);
	}
	
	public override void changeHealthBy (int _change)
	{
		base.changeHealthBy (_change);
		// Hits of more than 2 damage also play particles from the DamageParticles child.
		if (_change < -2)
			explodeParticles();
	}
	
	protected void explodeParticles()
	{
		DamageParticles dp = gameObject.GetComponentInChildren<DamageParticles>();
		if(dp != null)
			dp.explodeParticles(dp.transform.position);
	}
}
