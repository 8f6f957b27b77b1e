/*
 * A pooled coin that announces itself through coinSpawned each time it is enabled. When collected,
 * it dispatches coinValue times the shared multiplier, then goes back to the pool or is destroyed.
 */
using UnityEngine;
using System;

public class CollectableBouncyCoin : CollectableItem
{
	public static int coinAddition = 1;
	public static event Action<GameObject> coinSpawned;
	public static event Action<int> coinPickedUp;

	[SerializeField]
	private int coinValue;
	
	private void OnEnable()
	{
		if (coinSpawned != null)
			coinSpawned(gameObject);
	}

	public static void setDoubled(bool doubled)
	{
		// Every bouncy coin shares this static multiplier, so after setDoubled(true) a coin worth
		// 5 dispatches 10.
		if (doubled)
			coinAddition = 2;
		else
			coinAddition = 1;
	}

	public override void collect(GameObject _collector)
	{
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, coinValue * coinAddition, true, false));
		if (coinPickedUp != null)
			coinPickedUp(coinValue);
		OnPrepareScene();
	}

	protected override void OnPrepareScene()
	{
		// Objects that carry ReturnToPoolTimed go back to the pool instead of being destroyed.
		ReturnToPoolTimed pooled = gameObject.GetComponent<ReturnToPoolTimed>();

		if (pooled != null)
			PropBreakPool.returnToPool(gameObject);
		else
			Destroy(gameObject);
	}
}
