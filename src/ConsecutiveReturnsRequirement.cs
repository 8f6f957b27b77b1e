/*
 * Achievement completed once the saved DaysInARow value reaches requiredAmount.
 */
using UnityEngine;

public class ConsecutiveReturnsRequirement : TotalRequirement
{
	public int requiredAmount;
	
	public override void Awake () 
	{
		totalRequired = requiredAmount;
		dataKey = 	"DaysInARow";
		base.Awake ();
	}
}
