/*
 * Counts as 100 percent only in the two completed states, and 0 otherwise.
 */
using UnityEngine;

public class ReturnToGameRequirement : Achievement 
{
	public override double getCurrentPercentage ()
	{
		switch(localState)
		{
			case AchievementState.CompletedLocal:
			case AchievementState.CompletedRemoteReported:
				return 100;
		}
		return 0;
	}
}
