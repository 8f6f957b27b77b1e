/*
 * Collecting turns on a shared double-points flag for DOUBLE_POINTS_LENGTH (5) using a Timer added
 * to this object. The timer pauses and resumes with freeze time while the bonus is on, and a game
 * end or exit ends the bonus at once. Ending clears the flag, raises the ended event and dispatch,
 * and destroys the object. Its OnDestroy then removes the static subscriptions made in Awake.
 */
using UnityEngine;
using System;

public class CollectableDoublePoints : PowerUpItem 
{
	/// <summary>
	/// Static, so isActive and the handlers of every instance read one flag.
	/// </summary>
	private static bool isEnabled = false;
	private static CollectableDoublePoints lastCollected;
	
	public const int DOUBLE_POINTS_LENGTH = 5;
	public static event Action DoublePointsStarted;
	public static event Action DoublePointsEnded;

	private Renderer m_renderer;
	private Timer doublePointsTimer;
	
	public void Awake()
	{
		GameModule.gameEnded += onGameEnded;
        GameModule.exitGame += onGameEnded;
		PowerupFreeze.FreezeTimeStarted += onTimeStop;
		PowerupFreeze.FreezeTimeEnded += onTimeResume;
		m_renderer = GetComponentInChildren<Renderer>();
		doublePointsTimer = gameObject.AddComponent<Timer>();
	}

	public override void collect(GameObject _collector) 
	{
		if (DoublePointsStarted != null) { DoublePointsStarted(); }
		isEnabled = true;
		// A bonus still running gives way to this one, so its timer cannot end double points early.
		if (lastCollected != null && lastCollected != this) { Destroy(lastCollected.gameObject); }
		lastCollected = this;

		Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "DOUBLE SCORE", FontColor.Gold, 1.0f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));
		Lantalin.dispatchEvent(new PEventObject(PEvent.DoublePointsStarted));
		
		doublePointsTimer.setTimer(DOUBLE_POINTS_LENGTH, endDoublePoints, false);
		// Only the renderer is hidden; the object stays alive because its Timer was handed
		// endDoublePoints.
		m_renderer.enabled = false;

		base.collect(_collector);
	}

	public static bool isActive()
	{
		return isEnabled;
	}
	
	private void onTimeStop()
	{
		if (isEnabled) { doublePointsTimer.pause(); }
	}
	
	private void onTimeResume()
	{
		if (isEnabled) { doublePointsTimer.resume(); }
	}
	
	private void onGameEnded()
	{
		// A game end or exit while the bonus runs ends it at once instead of waiting for the
		// timer.
		if (isEnabled) { endDoublePoints(); }
	}
	
	private void endDoublePoints() 
	{
		isEnabled = false;
		
		if (DoublePointsEnded != null) { DoublePointsEnded(); }
		Lantalin.dispatchEvent(new PEventObject(PEvent.DoublePointsEnded));
		Destroy(gameObject);
	}
	
	private void OnDestroy()
	{
		// These are static events, so without this a destroyed instance would stay subscribed.
		PowerupFreeze.FreezeTimeStarted -= onTimeStop;
		PowerupFreeze.FreezeTimeEnded -= onTimeResume;
		GameModule.gameEnded -= onGameEnded;
        GameModule.exitGame -= onGameEnded;
	}
}
