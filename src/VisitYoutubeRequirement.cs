/*
 * Returns 100 once completed, locally or as reported remotely, else 0.
 */
using UnityEngine;

public class VisitYoutubeRequirement : Achievement 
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
