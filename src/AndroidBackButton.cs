/*
 * Polls Escape every frame and calls both the onPressEvent subscribers and the single replaceable
 * onPressCallback. It then disables the component, which stops Update, and a coroutine re-enables
 * it after half a second so repeated presses are ignored. activateForcedCooldown starts the same
 * pause through the first instance created.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AndroidBackButton : MonoBehaviour
{
	private const float TAP_COOLDOWN			= 0.5f;				// wait 0.5 seconds until you can read the input again
	
	private static AndroidBackButton myInstance;
	
	public static event System.Action onPressEvent;
	
	/// <summary>
	/// A single slot: setting it replaces the previous callback, so code that borrows it must save
	/// and restore the old value.
	/// </summary>
	private static System.Action pressCallback		= null;							// temporary storage for press events
	
	public static System.Action onPressCallback
	{
		get
		{
			return AndroidBackButton.pressCallback;
		}
	    set
	    {
			AndroidBackButton.pressCallback = value;
	    }
	}

	private void Awake()
	{
		if( myInstance == null )
		{
			myInstance	= this;
		}
	}

	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) == true )
		{
			// apply cooldown
			if( onPressEvent != null )
			{
				base.enabled	= false; // avoid spam
				onPressEvent();
			}
			// added callback
			if( AndroidBackButton.pressCallback != null )
			{
				base.enabled	= false; // avoid spam
				AndroidBackButton.pressCallback();
			}
			
			// The cooldown starts on every press, even when nothing handled it.
			base.StartCoroutine( this.cooldownWait( TAP_COOLDOWN ) );
		}
	}

	public static void activateForcedCooldown()
	{
		if( myInstance == null )	
			return;
				
		myInstance.forceCooldown();
	}
	
	private void forceCooldown()
	{
		base.enabled	= false; // avoid spam
		base.StartCoroutine( this.cooldownWait( TAP_COOLDOWN ) );
	}

	private IEnumerator cooldownWait( float _delay )
	{
		yield return new WaitForSeconds( _delay );
		
		base.enabled	= true;
	}
}
