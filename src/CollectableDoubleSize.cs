/*
 * On pickup it starts the size power-up, hides the child renderer found in Awake, notifies through
 * the base class and destroys itself.
 */
using UnityEngine;

public class CollectableDoubleSize : PowerUpItem 
{
	private Renderer m_renderer;

	public void Awake()
	{
		m_renderer = GetComponentInChildren<Renderer>();
	}

    public override void collect(GameObject _collector)
    {
		PowerupSize.StartPowerUp();
		m_renderer.enabled = false;
		base.collect(_collector);
		Destroy(gameObject);
    }
}
