/*
 * Drives Vungle through its cross-platform class, passing both the Android and iOS app IDs at init
 * and leaving caching to Vungle itself. Readiness comes from Vungle's advert availability, while
 * the pause and resume helpers go to the Android plugin.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// AD SERVICE FOR VUNGLE COMBO
/// </summary>
public class AdServiceVungleCombo : IAdService
{
	// CONSTANTS
	private const string SERVICE_NAME				= "P31VungleCombo";
	private const string APP_ID_ANDROID				= "YOUR_VUNGLE_ANDROID_APP_ID";
	private const string APP_ID_IOS					= "YOUR_VUNGLE_IOS_APP_ID";
	
	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
		Vungle.init( APP_ID_ANDROID, APP_ID_IOS );
	}
	
	public bool hasAdReady(AdPlacement _placement)
	{
		return Vungle.isAdvertAvailable();
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		// automatic in vungle
	}
	
	public void showAd(AdPlacement _placement)
	{
		// Sound is on exactly when the saved AudioMute flag is false.
		bool soundEnabled	= !SaveManager.loadValueBool( "AudioMute" );
		Vungle.setSoundEnabled( soundEnabled );
		Vungle.playAd( false, string.Empty, 6 );
	}
	
	private void appSuspension()
	{
		VungleAndroid.onPause();		
	}
	
	private void appResume()
	{
		VungleAndroid.onResume();		
	}
}
