/*
 * Tutorial step completed the first time a freeze powerup starts its frozen time; it then raises
 * taskCompletedEvent, destroys itself and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;

public class TutorialPowerup : MonoBehaviour, ITutorial 
{
	#region ITutorial implementation
	
	public event Action taskCompletedEvent;
	
	#endregion
	
	// Use this for initialization
	public void Awake () 
	{
		PowerupFreeze.FreezeTimeStarted +=  listener;
	}

	
	void listener()
	{
		taskCompletedEvent();
		Destroy(this);
	}

	void OnDestroy()
	{
		PowerupFreeze.FreezeTimeStarted -=  listener;
		//clean up the list
		taskCompletedEvent = null;
	}
}
