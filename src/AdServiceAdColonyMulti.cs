using System;
using UnityEngine;

public class AdServiceAdColonyMulti : IAdService
{
	private const string SERVICE_NAME = "AdColonyMulti";

	// Version names
	private const string VERSION_NAME = "version:1.8.25";
	private const string ARBITRARY_VERSION = "version:1.8.25,store:google";

	// App IDs
	private const string APP_ID = "YOUR_ADCOLONY_APP_ID";

	// Zone IDs
	private const string ZONE_ID_BOOTUP = "YOUR_ADCOLONY_ZONE_ID_BOOTUP";
	private const string ZONE_ID_PREROLL = "YOUR_ADCOLONY_ZONE_ID_PREROLL";
	private const string ZONE_ID_COINGUY = "YOUR_ADCOLONY_ZONE_ID_COINGUY";
	
	// other
	private const string V4VC_SECRET_KEY = "YOUR_ADCOLONY_V4VC_SECRET_KEY";
	/// <summary>
	/// CoinGuy is the rewarded (V4VC) placement. All other placements show plain video.
	/// </summary>
	private const AdPlacement REWARDED_PLACEMENT = AdPlacement.CoinGuy;
	
	private bool wasAudioEnabledWhenVideoStarted = true;

	public AdServiceAdColonyMulti() {}
	
	public string getName ()
	{
		return SERVICE_NAME;
	}

	public void init ()
	{
		//Register interest in video start/finish and V4VC reward events:
		AdColony.OnVideoStarted  = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult    = OnV4VCResult;

		//Notify AdColony that your app is starting with the zones the app uses in various situations.
		AdColony.Configure(ARBITRARY_VERSION, APP_ID, new string[]{ ZONE_ID_BOOTUP, ZONE_ID_PREROLL, ZONE_ID_COINGUY } );
	}
	
	public bool hasAdReady ( AdPlacement _placement )
	{
		string zoneIDforCheck = getZoneIDForPlacement( _placement );
				
		switch(_placement)
		{
		// A case label needs a constant, which is why REWARDED_PLACEMENT is declared const.
		case REWARDED_PLACEMENT:	return AdColony.IsV4VCAvailable( zoneIDforCheck );
		default:					return AdColony.IsVideoAvailable( zoneIDforCheck );
		}
	}
	
	public void cacheAd ( AdPlacement _placement )
	{
	}
	
	public void showAd ( AdPlacement _placement )
	{
		string zoneIDforShow = getZoneIDForPlacement( _placement );
		
		switch(_placement)
		{
		case REWARDED_PLACEMENT:	AdColony.ShowV4VC( false, zoneIDforShow ); // false meaning the ad should not show a confirmation dialog
			break;
		default:					AdColony.ShowVideoAd( zoneIDforShow );
			break;
		}
	}
	
	// State for switching based on placement to show to the user.
	private string getZoneIDForPlacement( AdPlacement _placement )
	{
		switch( _placement )
		{
		case AdPlacement.Startup:	return ZONE_ID_BOOTUP;
		case AdPlacement.CoinGuy:	return ZONE_ID_COINGUY;
		// Every placement other than Startup and CoinGuy uses the preroll zone.
		default:					return ZONE_ID_PREROLL;
		}
	}

	//
	// In-feed Video Event Handlers
	//	

	private void OnVideoStarted()
	{
		// Mute the game audio while the ad plays.
		wasAudioEnabledWhenVideoStarted = !SaveManager.loadValueBool("AudioMute");
		// The audio state is recorded at start, so the finish handler turns audio back on only if
		// this service turned it off. A player who had muted stays muted.
		if (wasAudioEnabledWhenVideoStarted)
		{
			Lantalin.dispatchEvent( new PEventObject( PEvent.ToggleAudioOff ) );
		}
	}
	
	private void OnVideoFinished( bool _adShown )
	{
		// Restore the game audio if it was on before the ad.
		if (wasAudioEnabledWhenVideoStarted)
		{
			Lantalin.dispatchEvent( new PEventObject( PEvent.ToggleAudioOn ) );
		}
	}
	
	private void OnV4VCResult( bool _success, string _name, int _amount )
	{
		// A failed view grants nothing and shows no notice.
		if (_success)
		{
			// Show coin gui, award user
			Action action = delegate() {
				// The amount comes from AdColony's result. Coins are granted only when the
				// notification invokes this action.
				Lantalin.dispatchEvent( new CoinPEventObject( PEvent.CoinsReceived, _amount, false ) );
				T3D.instantiate("CoinRain");
			};

			string text = "THANKS!\n$" + _amount + " BONUS";
			Lantalin.dispatchEvent( new NotificationPEventObject( PEvent.SendNotification, text, false, action ) );
		}
	}
}
