using UnityEngine;
using Prime31;

/// <summary>
/// AD SERVICE FOR P31 ADMOB ANDROID
/// </summary>
public class AdServiceP31AdMobAndroid : IAdService
{
	// CONSTANTS
	private const string SERVICE_NAME				= "P31AdMobAndroid";
	private const string PUBLISHER_ID_ANDROID			= "YOUR_ADMOB_PUBLISHER_ID";
	// interstitial are used between rounds (can be turned off with a powerup)
	private const string INTERSTITIAL_STARTUP_ANDROID	= "YOUR_ADMOB_STARTUP_UNIT_ID";
	// prerolls are shown every n minute (dynamic per player type)
	private const string INTERSTITIAL_PREROLL_ANDROID	= "YOUR_ADMOB_PREROLL_UNIT_ID";
	private const string INTERSTITIAL_COINGUY_ANDROID	= "YOUR_ADMOB_COINGUY_UNIT_ID";

	public string getName()
	{
		return SERVICE_NAME;
	}

	public void init()
	{
		// not needed...
	}

	public bool hasAdReady(AdPlacement _placement)
	{
		// Uses one shared interstitial, so readiness does not depend on the placement that was
		// cached.
		return AdMobAndroid.isInterstitalReady();
	}

	public void cacheAd(AdPlacement _placement)
	{
		AdMobAndroid.requestInterstital( this.getInterstitialForAndroid( _placement ) );
	}
	
	public void showAd(AdPlacement _placement)
	{
		AdMobAndroid.displayInterstital();
	}

	private string getInterstitialForAndroid(AdPlacement _placement)
	{
		// Placements with no case here, such as Default, request an empty unit id.
		string id	= string.Empty;
		
		switch( _placement )
		{
			case AdPlacement.Startup:
			{
				id	= INTERSTITIAL_STARTUP_ANDROID;
				break;
			}
			case AdPlacement.Preroll:
			{
				id	= INTERSTITIAL_PREROLL_ANDROID;
				break;
			}
			
			case AdPlacement.CoinGuy:
			{
				id	= INTERSTITIAL_COINGUY_ANDROID;
				break;
			}
		}
		
		return id;
	}
}
