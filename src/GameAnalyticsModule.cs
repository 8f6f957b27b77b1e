/*
 * Turns game events into GameAnalytics design and business events. Score and coin results are
 * keyed by weapon name, and store purchases by a fixed index table. Round progress is read from
 * the saved RoundCount. The buzz type is kept between events: ActivateBuzz and DeActivateBuzz set
 * it, and the next EnterGame reports it. The GameAnalytics SDK does the sending; this module holds
 * no state except that one field.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class GameAnalyticsModule : AbstractModule
{	
	private BuzzType activatedBuzz;
	
	public override void handleEvent( PEventObject thisEvent )
	{	
		switch( thisEvent.m_event )
		{	
		case PEvent.NewScore:
			PostGamePEventObject tmpScoreObj = (PostGamePEventObject) thisEvent;
			long scoreResult = tmpScoreObj.lastGameValue;
			string weaponScore = tmpScoreObj.weaponName;
			// An empty or null weapon name falls back to GolfClub, so the id never ends in a bare
			// colon.
			if(weaponScore == null || weaponScore == string.Empty)
			weaponScore = "GolfClub";
			// The GameAnalytics event id is split into parts by colons, e.g. results:score per
			// play:GolfClub.
			string sObjName = "results:score per play:" + weaponScore;
			Debug.Log(sObjName + " ==> " + scoreResult);
			GameAnalytics.NewDesignEvent(sObjName, scoreResult);
			break;
		case PEvent.NewCoins:
			PostGamePEventObject tmpCoinObj = (PostGamePEventObject) thisEvent;
			int coinResult = tmpCoinObj.lastIntGameValue;
			string weaponCoin = tmpCoinObj.weaponName;
			if(weaponCoin == null || weaponCoin == string.Empty)
			weaponCoin = "GolfClub";
			string cObjName = "results:coins per play:" + weaponCoin;
			Debug.Log(cObjName + " ==> " + coinResult);
			GameAnalytics.NewDesignEvent(cObjName, coinResult);
			break;
			
		case PEvent.NoCoins:
			GameAnalytics.NewDesignEvent("Monetization: Add coins notification");
			break;
		case PEvent.OpenStoreKit:
			GameAnalytics.NewDesignEvent("Monetization: Visited coin store");
			break;
		case PEvent.PurchasedStoreItem:
			// These casts throw if the event object carries the wrong subclass for its event type.
			IntPEventObject tmpObj = (IntPEventObject) thisEvent;
			string iapType 	 	= "shop"; // source of IAP 
			string packType 	= "coinPack";
			string itemID 		= null;
			string currenceID   = "USD"; // Currence Used
			int amountValue 	= 0; // Value of Item
						
			// Maps the store index 0–4 to an item id, a pack type and an amount. Any other index
			// leaves itemID null and the amount 0, and still sends the event.
			switch(tmpObj.m_int)
			{
			case 0: itemID = "iap001"; amountValue = 199; break;
			case 1: itemID = "iap002v2"; amountValue = 999; break;
			case 2: itemID = "iap003"; amountValue = 2999; break;
			case 3: packType = "coinDoubler"; itemID = "iap004";  amountValue = 499; break;
			case 4: packType = "coinMagnet"; itemID = "iap005"; amountValue = 199; break;
			}
			GameAnalytics.NewBusinessEventGooglePlay(currenceID, amountValue, packType, itemID, iapType);
			break;
		case PEvent.GameOver:
			// Progress events are sent only when RoundCount is 1 through 5; at 5 the event is
			// named for unlocking the shop.
			switch(SaveManager.loadValueInt("RoundCount"))
			{
			case 1:
				GameAnalytics.NewDesignEvent("Progress: Played game 1");
				break;
			case 2:
				GameAnalytics.NewDesignEvent("Progress: Played game 2");
				break;
			case 3:
				GameAnalytics.NewDesignEvent("Progress: Played game 3");
				break;
			case 4:
				GameAnalytics.NewDesignEvent("Progress: Played game 4");
				break;
			case 5:
				GameAnalytics.NewDesignEvent("Progress: Unlocked shop");
				break;
			}
			break;
		case PEvent.ActivateBuzz:
			BuzzPEventObject tmpBuzzObj = (BuzzPEventObject) thisEvent;
			// Kept until DeActivateBuzz, so every EnterGame in between reports this buzz.
			activatedBuzz = tmpBuzzObj.buzzType;
			break;
		case PEvent.DeActivateBuzz:
			activatedBuzz = BuzzType.None;
			break;
			
		case PEvent.EnterGame:
			int totalCount = SaveManager.loadValueInt("RoundCount");
			// A count of 0 also passes the modulo test, so it is excluded; counts of 10, 20 and 30
			// send the count as the value.
			if(totalCount % 10 == 0  && totalCount != 0)
			{
				GameAnalytics.NewDesignEvent("RoundData: Played rounds", totalCount);
			}
			switch(activatedBuzz)
			{
			case BuzzType.None:
				GameAnalytics.NewDesignEvent("RoundData: Played Vanilla");
				break;
			case BuzzType.Nrg:
				GameAnalytics.NewDesignEvent("RoundData: Played NRG+");
				break;
			case BuzzType.Xpl:
				GameAnalytics.NewDesignEvent("RoundData: Played XPL+");
				break;
			case BuzzType.Lck:
				GameAnalytics.NewDesignEvent("RoundData: Played LCK+");
				break;
			}
			break;
			
		case PEvent.OpenFriendEmail:
			GameAnalytics.NewDesignEvent("Virality: Friend email composed");
			break;
		case PEvent.OpenMoreGames:
			GameAnalytics.NewDesignEvent("Virality: Show more games pressed");
			break;
		case PEvent.OpenAppStore:
			GameAnalytics.NewDesignEvent("Virality: Visited AppStore");
			break;
		case PEvent.OpenEmail:
			GameAnalytics.NewDesignEvent("Virality: Opened feedback Email prompt");
			break;
		case PEvent.OpenTwitter:
			GameAnalytics.NewDesignEvent("Virality: Opened Twitter dialog");
			break;
		case PEvent.GameCenterAuthenticated:
			// The saved flag makes this first-time event fire once per save, however often
			// authentication happens.
			if(!SaveManager.loadValueBool("LastAuthVer"))
			{
				SaveManager.saveValue("LastAuthVer", true);
				GameAnalytics.NewDesignEvent("Virality: Game Center Authenticated first time");
			}
			break;
		case PEvent.AchievementsButtonPress:
			GameAnalytics.NewDesignEvent("Virality: Game Center Achievements visited");
			break;
		case PEvent.LeaderboardsButtonPress:
			GameAnalytics.NewDesignEvent("Virality: Game Center Leaderboards visited");
			break;
		case PEvent.SchoolUnlock:
			GameAnalytics.NewDesignEvent("Virality: Unlocked fps mode");
			break;
		}
	}
}
