/*
 * Ramps PlayerSpeed's sprinting modifier while the player keeps moving. The first startMovingEvent
 * starts a coroutine that waits 0.75 seconds, then tweens from 1 to 1.8 over one second. The tween
 * calls updateSpeed on each step and setFinalSpeed at the end. Stopping or attacking cancels the
 * coroutine and the tween and resets the modifier to 1.
 */
using UnityEngine;
using System.Collections;

public class PlayerSprint : MonoBehaviour 
{
	private PlayerCharacter character;
	private PlayerMovement movement;
	private PlayerSpeed speedController;
	/// <summary>
	/// Set by the first start of a run and cleared only by stopRun, so further startMovingEvent
	/// calls do not restart the ramp.
	/// </summary>
	private bool isSpeedingUp;
	
	public void Awake()
	{
		character = GetComponent<PlayerCharacter>();
		movement = GetComponent<PlayerMovement>();
		speedController = GetComponent<PlayerSpeed>();
		
		character.attackEvent -= stopRun;
		character.attackEvent += stopRun;
		movement.startMovingEvent -= startSpeedingUp;
		movement.startMovingEvent += startSpeedingUp;
		movement.stopMovingEvent -= stopRun;
		movement.stopMovingEvent += stopRun;
	}
	
	public void OnDestroy() 
	{
		character.attackEvent -= stopRun;
		movement.startMovingEvent -= startSpeedingUp;
		movement.stopMovingEvent -= stopRun;
		
		character = null;
		movement = null;
		speedController = null;
	}
	
	private System.Collections.IEnumerator freeRunning(float _initialDelay = 0.75f, float _maximum = 1.8f, float _increaseDuringTime = 1f)
	{
		// Delay before real breakfree have activated, so player won't react instantly to the command lol. 
		yield return new WaitForSeconds(_initialDelay);

		Hashtable parameters = new Hashtable();
		parameters.Add("from", 1f);
		parameters.Add("to", _maximum);
		parameters.Add("time", _increaseDuringTime);
		parameters.Add("onupdate", "updateSpeed");
		parameters.Add("oncomplete", "setFinalSpeed");
		parameters.Add("oncompleteparams", _maximum);
        // The tween runs on unscaled time, so the ramp length is the same during slow motion.
        parameters.Add("ignoretimescale", true);
		// The name lets setFinalSpeed and stopRun stop just this tween.
		parameters.Add("name", "speed");

		iTween.ValueTo(gameObject, parameters);
	}
	
	private void setFinalSpeed(float _finalSpeedMultiplier)
	{
		speedController.sprintingModifier = _finalSpeedMultiplier;
		iTween.Stop(gameObject, "speed");
	}
	
	private void updateSpeed(float _newSpeed)
	{
		speedController.sprintingModifier = _newSpeed;
	}
	
	private void stopRun()
	{
		// Without an active ramp there is nothing to cancel, and the modifier is already 1.
		if (!isSpeedingUp) { return; }
		isSpeedingUp = false;
		
		StopAllCoroutines();
		iTween.Stop(gameObject, "speed");
		speedController.sprintingModifier = 1f;
	}
	
	private void startSpeedingUp()
	{
		if (!isSpeedingUp) 
		{
			StartCoroutine(freeRunning(0.75f, 1.8f, 1f));
		}
		isSpeedingUp = true;
	}
}
