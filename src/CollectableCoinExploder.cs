/*
 * When the spawner allows coins, a collected coin is replaced by ten pooled coins pushed outward
 * by an explosion force. The pickup event fires only in that case, but the object destroys itself
 * either way.
 */
using UnityEngine;
using System;

public class CollectableCoinExploder : CollectableItem
{
	public static event Action<int> coinPickedUp;

	[SerializeField]
	private int coinValue;
	
	public override void collect(GameObject _collector)
	{
		if (CoinSpawner.areCoinsAllowed)
		{
			int COIN_EXPLOSION_COUNT = 10;
			
			// Height is fixed at 6, whatever the collectable's own y.
			Vector3 pos = new Vector3(gameObject.transform.position.x, 6, gameObject.transform.position.z);
			
			//Create pooled coins
			for (int i = 0; i < COIN_EXPLOSION_COUNT; i++)
			{
				// The yaw spans 10 to 900 degrees and the offset spans 0.1 to 1 unit, so each coin
				// starts within one unit of pos.
				Vector3 coinCreatePosition = pos + (Quaternion.Euler(0, UnityEngine.Random.Range(1f, 90f) * 10, 0) * Vector3.forward * UnityEngine.Random.Range(0.1f, 1f)); 
				GameObject levelCoin = PropBreakPool.borrow("breakCoin", coinCreatePosition, Quaternion.identity);
				
				//Explode outwards
				levelCoin.rigidbody.AddExplosionForce(15, pos, 30f, 2.0f, ForceMode.Impulse);
			}
			
			//Notify of coin pickup
			if (coinPickedUp != null)
				coinPickedUp(coinValue);
		}
		
		//Destroy collected coin
		Destroy(base.gameObject);
	}
}
