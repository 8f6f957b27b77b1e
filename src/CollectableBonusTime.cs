/*
 * On pickup it starts the freeze power-up, hides the child renderer found in Awake, raises the
 * power-up notification and destroys the object.
 */
using UnityEngine;

public class CollectableBonusTime : PowerUpItem
{
	private Renderer m_renderer;

	public void Awake()
	{
		m_renderer = GetComponentInChildren<Renderer>();
	}

	public override void collect(GameObject _collector) 
	{
		PowerupFreeze.StartPowerUp();
		m_renderer.enabled = false;
		Destroy(gameObject);
		base.collect(gameObject);
		Destroy(gameObject);
	}
}
