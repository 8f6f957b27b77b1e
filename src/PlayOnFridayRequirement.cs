/*
 * Progress is all or nothing: 100 once completed, locally or as reported, else 0.
 */
using UnityEngine;

public class PlayOnFridayRequirement : Achievement
{
	public override double getCurrentPercentage ()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported)
		{
			return 100;
		}
		return 0;
	}
}
