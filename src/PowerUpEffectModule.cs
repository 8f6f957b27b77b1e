using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This class is responsible for handling the power-up effects
// such as the slowdown effect, adrenalin pill and so on.
public class PowerUpEffectModule : AbstractModule {
	
	// Save the pause related time scale to keep pause working properly
	private float originalFixedDelta;
	private float currentTimeScale;

	/// <summary>
	/// Time scale held during the slowdown; 0.05 runs game time at one twentieth of real time.
	/// </summary>
	private float targetTimeScale = 0.05f;
	/// <summary>
	/// Slowdown duration measured with ConstantTime, so it lasts 0.8 of unscaled time rather than
	/// scaled time.
	/// </summary>
	private float slowDownLength = 0.8f;
	private float slowDownSpeedUpRate = 5;

	/// <summary>
	/// Constructor
	/// </summary>	
	public PowerUpEffectModule() 
	{
		
	}
	
	/// <summary>
	/// Overrride Awake
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Baseline physics step, divided by the time scale in updateTimeScales.
		originalFixedDelta = Time.fixedDeltaTime;
	}
	
	/// <summary>
	/// Handles the event.
	/// </summary>
	/// <param name="thisEvent"> This event </param>
	public override void handleEvent(PEventObject thisEvent) 
	{
		switch (thisEvent.m_event)
		{
			case PEvent.ActivatePoweUp:
				BoolPEventObject boolEvent = (BoolPEventObject)thisEvent;
				
				if(boolEvent.m_bool)
				{
					// A new power-up restarts the slowdown from its beginning instead of stacking
					// a second coroutine.
					StopAllCoroutines();
					StartCoroutine(slowDownTime());
				}
				break;
				
				case PEvent.Pause:
				StopAllCoroutines();
				// Pause all effects that need pausing
				onGamePause();
				break;
				
			case PEvent.ExitGame:
				StopAllCoroutines();
				// Set all effects to the end
				onExitGame();
				break;

			case PEvent.Resume:
				// Resume all effects that need resuming
				onGameResume();
				break;
		} 
	}
	
	// Store the current time scale on pause
	void onGamePause()
	{
		currentTimeScale 	= Time.timeScale;
	}
	
	// Resume
	void onGameResume()
	{
		Time.timeScale = currentTimeScale;
		
		// A pause taken mid-slowdown stopped the ramp, so resuming below normal speed restarts it
		// from the saved scale.
		if(currentTimeScale < 1)
		{
			StartCoroutine(resetSpeed());
		}
	}
	
	// Exit game
	void onExitGame()
	{
		updateTimeScales(1);
	}

	/// <summary>
	/// Slowdowns the time coroutine
	/// </summary>
	private IEnumerator slowDownTime()
	{
		float stopTimeValue = 0;
		
		// Write the slowdown time scale
		Time.timeScale = targetTimeScale;
		
		while(stopTimeValue <= slowDownLength)
		{
			yield return null;
			
			// Update gametime slowdown
			stopTimeValue += ConstantTime.deltaTime;
		}		
		StartCoroutine(resetSpeed());
	}
	
	
	// Updates the fixedTime to match the new timeScale.
	void updateTimeScales(float modifier)
	{
		Time.timeScale = modifier;
		// Example: with a 0.02 baseline and modifier 0.5 the step becomes 0.04.
		Time.fixedDeltaTime = (originalFixedDelta / modifier);
	}
	
	// Reset speed back to 1 with slight ping
	IEnumerator resetSpeed()
	{
		float modifier		= Time.timeScale;
		
		// Each frame adds 5 times the frame time, so from 0.05 the ramp reaches 1 after about 0.19
		// of unscaled time.
		while (Time.timeScale <= 1)
		{
			yield return null; // wait in update functions
			modifier += slowDownSpeedUpRate * ConstantTime.deltaTime;
			updateTimeScales(modifier);
		}
		// The last step can overshoot past 1, so the scale is clamped, then both scales are
		// rewritten together.
		modifier = 1;
		updateTimeScales(modifier);
	}
}
