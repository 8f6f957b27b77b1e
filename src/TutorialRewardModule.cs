using UnityEngine;

// A module for providing a coins bonus at the start of the game after playing the tutorial.

public class TutorialRewardModule : AbstractModule {

	private const int rewardAmount = 250;
	
	public TutorialRewardModule() {}

	public override void handleEvent (PEventObject _thisEvent)
	{
		switch(_thisEvent.m_event)
		{
		case PEvent.EnterMenu:
			// RoundCount is at least 1 once any game has been entered. The saved flag limits the
			// bonus to one grant ever.
			if ( SaveManager.loadValueInt( "RoundCount" ) >= 1 && ! SaveManager.loadValueBool( "TutorialsRewarder" ) ) {
				Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, "TUTORIAL COMPLETED\n$" + rewardAmount + " BONUS",false, rewardCallback));
				// The flag is saved when the notice is sent. Coins arrive only when the
				// notification calls rewardCallback.
				SaveManager.saveValue( "TutorialsRewarder", true);
			}
			break;
		}
	}
	
	private void rewardCallback()
	{
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, rewardAmount, false));
		T3D.instantiate("CoinRain");
	}

}
