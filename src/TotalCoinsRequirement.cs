/*
 * Achievement completed once the saved TotalCoins value reaches requiredAmount.
 */
using UnityEngine;

public class TotalCoinsRequirement : TotalRequirement 
{
	public int requiredAmount;

	public override void Awake ()
	{
		totalRequired = requiredAmount;
		dataKey = 	"TotalCoins";
		base.Awake ();
	}
}
