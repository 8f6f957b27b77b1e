/*
 * Each power-up pickup dispatches the activate power-up event before the base raises
 * collectedEvent.
 */
using UnityEngine;

public class PowerUpItem : CollectableItem
{
	public override void collect(GameObject _collector) 
	{
		Lantalin.dispatchEvent(new BoolPEventObject(PEvent.ActivatePoweUp, true));
		base.collect(_collector);
	}
}
