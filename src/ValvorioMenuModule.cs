/*
 * Drives the main-menu overlay from game events. It builds and tears down the settings button, the
 * two buttons shown under settings, and a 3D clippy prompt whose touch sends an event such as
 * OpenFacebook or ShowKingOfOperaPromo. Flags such as expectingFanfare, fanfareParameter and
 * screenshotWasTakenForAchievement are set by one event and read by a later one; ExitMenu and
 * ResetApplication clear them. Most UI appears through delayed coroutines, so the exit, drag,
 * settings and screenshot events call StopAllCoroutines first to keep anything from popping up
 * afterwards. Visit flags and the round count are read from and saved to SaveManager.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;
using UnityEngine;


public class ValvorioMenuModule : AbstractModule
{	
	
	/// <summary>
	/// Holds whichever of the sign-in or leaderboard buttons showSettingsButton built last; null
	/// means none is on screen.
	/// </summary>
	private T2DEventButton settingsButton;
	private T2DEventButton restorePurchasesButton;
	private T2DEventButton moreGamesButton;
	private T2DSprite settingsHalo;

	/// <summary>
	/// Set by PrepareFanfare, which TimerModule sends before returning to the menu; while it is
	/// set, EnterMenu leaves the settings button to onFanfareOver.
	/// </summary>
	private bool expectingFanfare;
	private GameObject clippyObject;
	/// <summary>
	/// Last value received from a FanfareParameter event; reset to 0 when leaving the menu.
	/// </summary>
	private int fanfareParameter;

	private string lastAchievementCompleted;
	/// <summary>
	/// True only after a ScreenShotTrigger carrying 2; getTweetMessage then quotes the achievement
	/// instead of the score.
	/// </summary>
	private bool screenshotWasTakenForAchievement;
	private bool expectingAchievement;
	
	private bool allowClippyVisibility;

	public ValvorioMenuModule()
	{	
		
	}
	
	
	public override void Awake()
	{
		
		base.Awake();
		
		bindEtceteraEvents();
		
		expectingAchievement = false;
		expectingFanfare = false;
		fanfareParameter = 0;
		screenshotWasTakenForAchievement = false;
		
		// resumingAppEvent is reached through the type, so OnDestroy undoes this subscription to
		// keep a destroyed module from being called.
		AppSuspension.resumingAppEvent += onReturnFromSuspension;

	}
	
	
	
	public override void OnDestroy()
	{			
		unbindEtceteraEvents();

		AppSuspension.resumingAppEvent -= onReturnFromSuspension;
		
		base.OnDestroy();
	}
	
	
	
	
	private void bindEtceteraEvents()
	{			

	}
		
	
	
	
	private void unbindEtceteraEvents()
	{		
		



	}
	
	
	
	
	
	public override void handleEvent( PEventObject thisEvent )
	{				
		switch ( thisEvent.m_event )
		{			
		case PEvent.EnterMenu:		
		case PEvent.CloseRewardLottery:
			
			// The button is rebuilt on every menu entry, so the old one is removed first;
			// showSettingsButton builds only when the field is null.
			T2D.safeDestroy(ref settingsButton);
						
			
			int roundCount = SaveManager.loadValueInt("RoundCount");
			// True from the first finished round onward: a RoundCount of 1 already passes.
			bool roundCountGreaterThanOne = (roundCount>=1);
						
		
			//show settings button if rounds played >= 1 and no fanfare
			if(!expectingFanfare && roundCountGreaterThanOne)
			{
				//This bit of logic handles clippy alternation. The bool allowClippyVisibility is 
				//set in EnterGame and disallowed here immediately. Every round has to trigger EnterGame so that
				//visible advertissements don't annoy the player for taking too long in the menu.
				if(allowClippyVisibility)
				{
					allowClippyVisibility = false;
					
					// Only odd round counts offer a prompt; for example, 1 and 3 do, 2 and 4 do
					// not. The OpenFacebook prompt comes first, the promo prompt only after that
					// visit is saved, and none shows once both are saved.
					if(roundCount%2 == 1)
					{
						//check playerdata to see if visited facebook
						bool visitedFacebook = SaveManager.loadValueBool("visitedFacebook");
						if(!visitedFacebook)
						{
							showFacebookClippy(2f);
						}
						else
						{
							
						//check playerdata to see if visited promo
							bool visitedPromo = SaveManager.loadValueBool("visitedPromo");
							if(!visitedPromo)
							{
								showPromoClippy(2f);
							}
						}	
					}
				}
				
				StartCoroutine(showSettingsButton());	
			}
			break;			
		case PEvent.PrepareFanfare:			
			expectingFanfare = true;
			break;			
		case PEvent.ExitMenu:		
		// Stopping coroutines here cancels a pending showSettingsButton or showClippy that would
		// otherwise create UI after the menu is gone.
		case PEvent.OpenCoinGuyAdvert:	//exiting the menus soon			
			StopAllCoroutines();
			
			expectingAchievement = false;
			expectingFanfare = false;
			fanfareParameter = 0;
			screenshotWasTakenForAchievement = false;
			
			T2D.safeDestroy(ref settingsButton);
			T2D.safeDestroy(ref settingsHalo);
			T2D.safeDestroy(ref restorePurchasesButton);
			T2D.safeDestroy(ref moreGamesButton);

			hideClippy();						
			break; 			
		case PEvent.FanfareParameter:
			fanfareParameter = ((IntPEventObject)thisEvent).m_int;				
			break;			
		case PEvent.FanfareHighlight:
			
			if(fanfareParameter != 5)
				break;	
			
			bool firstPickup = false;
			
			if(!firstPickup)
				break;
				
			Lantalin.dispatchEvent( new PEventObject(PEvent.ScreenShotTrigger));
			
			break;
				
			
		case PEvent.FanfareOver:
			onFanfareOver();
			break;			
		case PEvent.OpenSettings:	
			// Cancels any pending settings button or prompt before the two settings buttons are
			// built.
			StopAllCoroutines();			
			SaveManager.saveValue("SettingsVisited",true);
			 
			showMoreGamesButton();
			showRestorePurchasesButton();
			
			break;			
		case PEvent.CloseSettings:			
			StopAllCoroutines();
			T2D.safeDestroy(ref restorePurchasesButton);
			T2D.safeDestroy(ref moreGamesButton);	
			break;
		case PEvent.ShowKingOfOperaPromo:
			
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.valvorio.kingofopera");
			
			SaveManager.saveValue("visitedPromo",true);

			hideClippy();
			break;		
		case PEvent.OpenEmail:
			break;		
		case PEvent.OpenAppStore:			
						
			SaveManager.saveValue("visitedRate",true);			
			openAppStore("610320088", true);
			break;				
		case PEvent.OpenTwitter:			
			showTweetComposer(getTweetMessage() );			
			hideClippy();
			break;			
		case PEvent.ScreenDragStarted:			
			// A drag clears the menu UI; the buttons return only on a later event such as
			// EnterMenu, FanfareOver or a resume.
			StopAllCoroutines();			
			hideClippy();			
			
			T2D.safeDestroy(ref settingsButton);
			T2D.safeDestroy(ref restorePurchasesButton);
			T2D.safeDestroy(ref moreGamesButton);
			
			break;			
		case PEvent.SendNotification:
			if(thisEvent is NotificationPEventObject)		//could be a regular MessagePEventObject
			{
				NotificationPEventObject notification = (NotificationPEventObject)thisEvent;
				if(notification.isScreenShottable)
				{
					expectingAchievement = true;
				}
			}
			break;			
		case PEvent.CompletedAchievement:			
			// Kept for the achievement version of the tweet text.
			lastAchievementCompleted = ((MessagePEventObject)thisEvent).m_message;			
			break;		
		case PEvent.PreScreenShotEffects:			
			StopAllCoroutines();
			
			T2D.safeDestroy(ref settingsButton);
			T2D.safeDestroy(ref settingsHalo);
			T2D.safeDestroy(ref restorePurchasesButton);
			T2D.safeDestroy(ref moreGamesButton);
			break;			
		case PEvent.ScreenShotTrigger:		

			// Only an IntPEventObject carrying 2 marks an achievement shot; other int values leave
			// the flag as it was, and a plain event clears it.
			if(thisEvent is IntPEventObject)
			{
				if(((IntPEventObject)thisEvent).m_int == 2)
				{
					screenshotWasTakenForAchievement = true;	
				}					
			}
			else
				screenshotWasTakenForAchievement = false;
			
			break;		
		case PEvent.GPGSAuthenticationSuccess:
		case PEvent.GPGSLoggedOut:
		
			// The settings button's icon and event depend on sign-in state, so it is rebuilt when
			// that state changes, but only while in the menu.
			if(Lantalin.instance.state == LantalinState.Menu)
			{
				StopAllCoroutines();							
				T2D.safeDestroy(ref settingsButton);
				StartCoroutine(showSettingsButton());				
			}

			break;
		case PEvent.EnterGame:
			
			// Armed on every game start and consumed by the next EnterMenu, so at most one prompt
			// is offered per round.
			allowClippyVisibility = true;
			
			break;
		case PEvent.OpenFacebook:
			
			Application.OpenURL("http://www.facebook.com/pages/Smash-the-Office/250902681711775");
			
			SaveManager.saveValue("visitedFacebook",true);
			hideClippy();
			break;
		case PEvent.ResetApplication:
			
			expectingAchievement = false;
			expectingFanfare = false;
			fanfareParameter = 0;
			screenshotWasTakenForAchievement = false;
			
			break;
		}
	}
	
	
	
	private void onReturnFromSuspension()
	{
		// Rebuilding re-runs the sign-in check in showSettingsButton; outside the menu that
		// coroutine builds nothing.
		T2D.safeDestroy(ref settingsButton);
		StartCoroutine(showSettingsButton());	
	}
	
	
	
	private string getTweetMessage()
	{
		string tweetMessage;
					
		// The achievement message is used only right after an achievement screenshot; otherwise
		// the saved LastScore is quoted.
		if(screenshotWasTakenForAchievement)
		{
			tweetMessage = "Woohoo! I'm "+lastAchievementCompleted+" in Smash the Office! http://bit.ly/WjnW2x #smashtheoffice";

		}
		else
		{
			int lastScore = SaveManager.loadValueInt("LastScore");
			tweetMessage = "Woohoo! I scored "+lastScore+" in Smash the Office! Can you beat that? http://bit.ly/WjnW2x #smashtheoffice";
		}
		
		return tweetMessage;	
	}
	
	
	
	
	
	private void onFanfareOver()
	{
		
		bool gKit = false;
		
		
		if(gKit)
		{
			if(fanfareParameter == 5)
			{
				StopAllCoroutines();
				
				if(!PlayGameServices.isSignedIn())
				{
					StartCoroutine(bounceGPlusSigninButtons());
				}
				
				StartCoroutine(showClippy(PEvent.OpenTwitter, "twittericon"));
			}
			else if(expectingAchievement)
			{
				StartCoroutine(showClippy(PEvent.OpenTwitter, "twittericon"));
			}
		}
		
		// Same rule as in EnterMenu: after the fanfare, the settings button returns once
		// RoundCount is at least 1.
		int roundCount = SaveManager.loadValueInt("RoundCount");
		bool roundCountGreaterThanOne = (roundCount>=1);
			
		//	show settings button if rounds played >= 1
		if(roundCountGreaterThanOne)
		{			

			StartCoroutine(showSettingsButton());
		}
		
		// Cleared so the next EnterMenu shows the button itself.
		expectingFanfare = false;
	}
	
	
	
	/// <summary>
	/// Waits, then bounces the settings button twice, one second apart; if there is no button,
	/// nothing happens.
	/// </summary>
	private IEnumerator bounceGPlusSigninButtons(float _delay = 2.0f)
	{
		yield return new WaitForSeconds(_delay);
		
		if(settingsButton != null)
		{
			settingsButton.Bounce();
			yield return new WaitForSeconds(1.0f);
			settingsButton.Bounce();

		}
		
	}
	
	
	

	
	private void showRatingClippy(float delay = 0)
	{		
		StartCoroutine(showClippy(PEvent.OpenAppStore, "appstoreicon", delay));
	}
	
	
	
	
	private void showFacebookClippy(float delay = 0)
	{		
		StartCoroutine(showClippy(PEvent.OpenFacebook, "Facebook", delay));
	}
	
	
	
	
	
	private void showPromoClippy(float delay = 0)
	{		
		StartCoroutine(showClippy(PEvent.ShowKingOfOperaPromo, "promoicon", delay));
	}
	
	
	
	
	
	private void showTweetComposer(string _message)
	{		
	}
	
	
	
	
	
	private void mailComposerFinished(string _result)
	{
		// Only a result of "Sent" earns the visit reward.
		if( _result == "Sent" )
		{
			rewardForVisit("EmailVisited","THANKS!");			
		}		
	}
	
	
	
	
	
	/// <summary>
	/// Grants the same 250 coins that rewardForVisit prints in its message, then spawns the
	/// CoinRain object.
	/// </summary>
	private void rewardNotificationShownCallback()
	{
		Lantalin.dispatchEvent( new CoinPEventObject ( PEvent.CoinsReceived, 250, false, false) );
		T3D.instantiate("CoinRain");
	}
	
	
	
	

	
	private void rewardForVisit(string _dataKey, string _rewardMessage)
	{
		// Each key is rewarded once. The first call saves the key and sends a notification whose
		// shown-callback pays out; for example, THANKS! gains a new line reading $250 bonus. Later
		// calls send the message alone.
		if(!SaveManager.loadValueBool(_dataKey))
		{
			_rewardMessage = string.Format(_rewardMessage + "\n${0} bonus", 250);
			SaveManager.saveValue(_dataKey,true);
			 //notify the recver of a bonus and some reward
			Lantalin.dispatchEvent( new NotificationPEventObject(PEvent.SendNotification, _rewardMessage, false, rewardNotificationShownCallback ));	
		}
		else
		{
			//just display the message		
			Lantalin.dispatchEvent( new MessagePEventObject(PEvent.SendNotification, _rewardMessage));
		}				
	}

	

	
	
	private static void openAppStore( string _appID, bool _ratePage)
	{
		bool rateOnAmazon = false;
		if(rateOnAmazon && Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else
		{

			string appEntry = "http://itunes.apple.com/app/id" + _appID + "?mt=8";
			
			appEntry = "market://details?q=pname:com.valvorio.smashtheoffice/";
			
		 	Application.OpenURL(appEntry);
		}
		

	}

	
	
	
	/// <summary>
	/// Takes the operating-system string from its first digit onward and parses that as a Version;
	/// for example, a string ending in 6.1.3 gives 6.1.3.
	/// </summary>
	public static Version getiOSVersion()
	{
		string osVersion 	= SystemInfo.operatingSystem;
		char[] numbers 		= {'0','1','2','3','4','5','6','7','8','9'};		
		int indexOfNumber 	= osVersion.IndexOfAny(numbers);
		string osNumber 	= osVersion.Substring(indexOfNumber);		
		return new Version(osNumber);
	}
	
	
	
	
	
	/// <summary>
	/// Waits _delay before building, so a quick exit or StopAllCoroutines can cancel it. Signed-out
	/// players get a sign-in button at scale 0.8; signed-in players get a leaderboard button two
	/// units higher.
	/// </summary>
	private IEnumerator showSettingsButton( float _delay = 0.25f )
	{		
		if(settingsButton == null )
		{			
		
			
			yield return new WaitForSeconds(_delay);
			
			
			// Checked again after the delay, because the state may have left the menu or another
			// call may have made the button while waiting.
			if(Lantalin.instance.state == LantalinState.Menu && settingsButton == null)
			{
				if(!PlayGameServices.isSignedIn())
				{
					settingsButton = gameObject.AddComponent<T2DEventButton>();
					settingsButton.setEvent( new PEventObject(PEvent.GSigninPressed) );
					settingsButton.setEntity( T2DSpriteFrames.getFrame(71) );						
					settingsButton.setPosition( new Vector3( (-5f), -(Camera.main.orthographicSize)+50f,0));	
					settingsButton.setScale( Vector3.one * 0.8f );
				}
				else
				{					
					settingsButton = gameObject.AddComponent<T2DEventButton>();
					settingsButton.setEvent( new PEventObject(PEvent.GPGSShowLeaderBoard) );
					settingsButton.setEntity( T2DSpriteFrames.getFrame(72) );						
					settingsButton.setPosition( new Vector3( (-5f), -(Camera.main.orthographicSize)+52f ,0));	
				}
				
				settingsButton.setCooldownTime(1.0f);
				
				settingsButton.tweenInBounceV2();
			}
		
		}
	}
	
	
	
	
	private void showRestorePurchasesButton()
	{

		T2DSpriteFrame frame = T2DSpriteFrames.getFrame(26);
		
		
		
		// Built only when absent, so repeated OpenSettings events don't stack buttons. It sends
		// OpenFacebook and sits half its width plus 100 units to the left of the middle.
		if(restorePurchasesButton == null)
		{	
			restorePurchasesButton = gameObject.AddComponent<T2DEventButton>();
			restorePurchasesButton.setEvent(new PEventObject(PEvent.OpenFacebook));
			restorePurchasesButton.setEntity(frame);				
			restorePurchasesButton.setPosition( new Vector3(-frame.width*0.5f-100f,-(Camera.main.orthographicSize)+50f,0));		

			restorePurchasesButton.tweenIn();
		}
		
	}
	
	
	
	
	private void showMoreGamesButton()
	{

		T2DSpriteFrame frame = T2DSpriteFrames.getFrame(27);
		
		
		
		// Mirrors the button above on the right side, half its width plus 100 units from the
		// middle; it sends ShowKingOfOperaPromo with a two-second cooldown.
		if(moreGamesButton == null)
		{	
			moreGamesButton = gameObject.AddComponent<T2DEventButton>();
			moreGamesButton.setEvent(new PEventObject(PEvent.ShowKingOfOperaPromo));
			moreGamesButton.setEntity(frame);	
			moreGamesButton.setCooldownTime(2.0f);
			moreGamesButton.setPosition( new Vector3(frame.width*0.5f+100f,-(Camera.main.orthographicSize)+50f,0));		

			moreGamesButton.tweenIn();
		}

	}
	
	
	
	
	
	
	
	private void hideClippy()
	{		
		T3D.safeDestroy(ref clippyObject);		
	}
	
	
	
	
	
	
	/// <summary>
	/// Default delay is five seconds, while the callers in EnterMenu pass two. If StopAllCoroutines
	/// runs during the wait, the prompt is never created.
	/// </summary>
	private IEnumerator showClippy(PEvent _clippyTouchAction, string _clippyMaterialName, float _delay = 5.0f )
	{
		yield return new WaitForSeconds(_delay);
		
		createClippyObject( new PEventObject(_clippyTouchAction), _clippyMaterialName );

	}
	
	
	
	
	
	
	
	private void createClippyObject(PEventObject _pEventObject, string _materialName)
	{	
		// A new prompt is placed from the 3D camera's viewport, near the bottom edge slightly left
		// of centre and four units in front of the camera.
		if ( clippyObject == null )
		{
			GameObject camera3d = GameObject.Find("Main Camera 3D");
			Vector3 p = camera3d.camera.ViewportToWorldPoint( new Vector3(0.415f, 0.015f, 4.0f) );			
			clippyObject = T3D.instantiate("Clippy", p);
			
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver);
			
		}

		
		// Runs for new and existing prompts alike, so a later call gives the current prompt the
		// new material and event instead of making another one; a new prompt therefore receives
		// setEvent twice.
		if ( clippyObject != null )
		{
			// If the material is not found, the prompt keeps its current look.
			Material mat = Resources.Load("ClippyMaterial/" + _materialName ) as Material;
			
			if ( mat != null )
			{
				clippyObject.BroadcastMessage("setMaterial", mat, SendMessageOptions.DontRequireReceiver);
			}
			
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	
	
	
}
