using UnityEngine;
using System;

public class CollectableCoin : CollectableItem 
{
	public static event Action<int> coinPickedUp;

	[SerializeField] 
	private int coinValue;

	public override void collect(GameObject _collector) 
	{
		Debug.Log(SaveManager.loadValueBool("Coindoubler_free"));

		//COINDOUBLER! 2 coins instead of one
		if (SaveManager.loadValueBool("Coindoubler") || SaveManager.loadValueBool("Coindoubler_free"))
			coinValue = coinValue * 2;
		
		//Notify of coin collect
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, coinValue, true, false));

		Vector3 effectPos = transform.position;
		effectPos.y += 4f;
		
		//Spawn coin explosion effect
		T3D.instantiate("CoinExplosion", effectPos);
		
		if (coinPickedUp != null)
			coinPickedUp(coinValue);

		//Destroy coin and notify level manager
	    base.collect(_collector);
		Destroy(gameObject);
	}
}
