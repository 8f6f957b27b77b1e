/*
 * Achievement completed once a saved score total reaches requiredAmount. buzzRequired picks which
 * saved key is tracked.
 */
using UnityEngine;

public class TotalScoreRequirement : TotalRequirement 
{
	public enum Buzz {Any_or_none, None, Energy, Explosion, Luck}
	public Buzz buzzRequired;
	public int requiredAmount;
	
	public override void Awake () 
	{
		totalRequired = requiredAmount;
		switch(buzzRequired)
		{
		// Any value outside the listed cases also tracks allTimeScoreTotal.
		default:
		case Buzz.Any_or_none:
			dataKey = 	"allTimeScoreTotal";
			break;
		case Buzz.None:
			dataKey = 	"VanillaHigh";
			break;
		case Buzz.Energy:
			dataKey = 	"NRGHigh";
			break;
		case Buzz.Explosion:
			dataKey = 	"XPLHigh";
			break;
		case Buzz.Luck:
			dataKey = 	"LCKHigh";
			break;
		}
		base.Awake ();
	}
}
