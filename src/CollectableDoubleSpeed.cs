/*
 * On pickup it starts the speed power-up, notifies through the base class and destroys itself.
 */
using UnityEngine;

public class CollectableDoubleSpeed : PowerUpItem 
{
	private Renderer m_renderer;
	
	public override void collect(GameObject _collector)
	{
		PowerupSpeed.StartPowerUp();
		base.collect(_collector);
		Destroy(gameObject);
	}
}
