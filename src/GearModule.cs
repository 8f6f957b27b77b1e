/*
 * Receives module events but does nothing with any of them.
 */
using UnityEngine;

public class GearModule : AbstractModule
{	
	public override void handleEvent( PEventObject thisEvent )
	{
	   
	}
}
