using UnityEngine;

// Collects any collectable item that enters the trigger.
public class CoinCollector : MonoBehaviour 
{
	/// <summary>
	/// Any collider that has a CollectableItem is collected, with this object passed as the
	/// collector.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		CollectableItem item = c.GetComponent<CollectableItem>();
		if(item != null)
		{
			item.collect(this.gameObject);
		}
	}
}
