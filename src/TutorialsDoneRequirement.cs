/*
 * Completes once at least one round is saved in RoundCount.
 */
using UnityEngine;

public class TutorialsDoneRequirement : TotalRequirement 
{

	public override void Awake () 
	{
		totalRequired = 1;
		dataKey = 	"RoundCount";
		base.Awake ();
	}

	public override double getCurrentPercentage ()
	{
		double returnValue = 0;
		
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported)
		{
			returnValue = 100;
		}
		else
		{
			// With a target of 1, a count of 0 gives 0, and any count from 1 up clamps to 100.
			returnValue = ((double)SaveManager.loadValueInt(dataKey) / (double)totalRequired) * 100d;
		}
		
		if(returnValue > 100)
		{
			return 100;
		}
		return returnValue;
	}
}
