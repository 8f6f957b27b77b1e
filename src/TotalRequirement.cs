/*
 * Base for achievements that complete when a saved integer, named by dataKey, reaches
 * totalRequired. Subclasses set both before calling base.Awake, and the check runs on each
 * game-end event.
 */
using UnityEngine;

public abstract class TotalRequirement : Achievement 
{
	/** key to current progress */
	protected string dataKey;
	/** total required for an achievement */
	protected int totalRequired = 100;

	public override void Awake()
	{
		NewCheevosModuleAndroid.gameEndAchievementCheckEvent += checkIfComplete;
		base.Awake();
	}

	public void OnDestroy()
	{
		// Unsubscribes, so a destroyed achievement is no longer checked.
		NewCheevosModuleAndroid.gameEndAchievementCheckEvent -= checkIfComplete;	
	}

	/**
	 * for UI (for percentage) if desireable
	 */ 
	public override double getCurrentPercentage ()
	{
		double returnValue = 0;
		
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported)
		{
			returnValue = 100;
		}
		else
		{
			// A saved 40 out of 100 gives 40; a saved 150 gives 150, which is clamped to 100
			// below.
			returnValue = ((double)SaveManager.loadValueInt(dataKey) / (double)totalRequired) * 100d;
		}

		if(returnValue > 100)
		{
			return 100;
		}
		return returnValue;
	}

	/** update state if needed */
	void checkIfComplete()
	{
		if(SaveManager.loadValueInt(dataKey) >= totalRequired)
		{
			markAsLocalComplete();
		}
	}
}
