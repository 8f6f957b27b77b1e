using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Proxy game object that receives the AppLovin events.
/// </summary>
public class ValvorioAppLovinProxy : MonoBehaviour
{
	private static Dictionary<string, int> specialZoneMapping;
	
	public event System.Action rewardLoadedEvent;
	
	public void onAppLovinEventReceived( string _event )
	{
		switch( _event )
		{
			case "LOADEDREWARDED":
			{
				if( rewardLoadedEvent != null )
				{
					// Lets listeners react when a rewarded ad has loaded.
					rewardLoadedEvent();
				}
				break;
			}
			case "REWARDAPPROVED":
			{
				// The fixed amount is used both in the message and in the coins granted; it is
				// separate from Constants.REWARD_AMOUNT_FROM_AD.
				int fixedRewardAmount	= 100;
				// create the message
				string message			= "THANKS!\n$"+fixedRewardAmount+" BONUS";
				
				// add the reward
				System.Action buttonFunc	= delegate()
				{
					Lantalin.dispatchEvent( new CoinPEventObject( PEvent.CoinsReceived, fixedRewardAmount, false, false ) );
					// show fancy coin juice
					T3D.instantiate( "CoinRain" );
				};
				Lantalin.dispatchEvent( new NotificationPEventObject( PEvent.SendNotification, message, false, buttonFunc  ) );
				break;
			}
			case "REWARDOVERQUOTA":
			{
				// don't show anything
				break;
			}
			case "REWARDREJECTED":
			{
				// don't show anything
				break;
			}
			case "REWARDTIMEOUT":
			{
				// don't show anything
				break;
			}
		}
	}
}
