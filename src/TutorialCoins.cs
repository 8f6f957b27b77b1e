/*
 * Tutorial step that raises taskCompletedEvent on the first coin pickup, then destroys itself;
 * OnDestroy unhooks the static coin event and clears listeners.
 */
using System;
using UnityEngine;

public class TutorialCoins : MonoBehaviour, ITutorial 
{
	#region ITutorial implementation
	public event Action taskCompletedEvent;

	#endregion

	public void Awake()
	{
		CollectableCoin.coinPickedUp +=  listener;
	}
	
	void listener( int _coinValue )
	{
		taskCompletedEvent();
		Destroy(this);
	}
	
	void OnDestroy()
	{
		CollectableCoin.coinPickedUp -=  listener;
		//clean up the list
		taskCompletedEvent = null;
	}

}
