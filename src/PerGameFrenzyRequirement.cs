/*
 * Reports 100 percent once the achievement is completed locally or reported remotely, and 0 in any
 * other state.
 */
using UnityEngine;

public class PerGameFrenzyRequirement : Achievement 
{
	/** total required for an achievement */
	public int totalRequired = 2;

	public override double getCurrentPercentage ()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported)
		{
			return 100;
		}
		return 0;
	}
}
