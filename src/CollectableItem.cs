/*
 * Base for pickups: collect raises collectedEvent, and OnPrepareScene destroys the object unless a
 * subclass overrides it.
 */
using UnityEngine;
using System;

public class CollectableItem : MonoBehaviour
{	
	public event Action collectedEvent;

	public virtual void collect(GameObject _collector) 
	{
		if (collectedEvent != null) { collectedEvent(); }
	}

	protected virtual void OnPrepareScene() {
		Destroy(this.gameObject);
	}
}
