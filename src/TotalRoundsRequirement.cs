/*
 * Achievement completed once the saved RoundCount reaches requiredAmount.
 */
using UnityEngine;

public class TotalRoundsRequirement : TotalRequirement
{
	public int requiredAmount;
	
	public override void Awake () 
	{
		totalRequired = requiredAmount;
		dataKey = 	"RoundCount";
		base.Awake ();
	}
}
