/*
 * Wraps Vungle's Android plugin: init registers the app ID, readiness is Vungle's own video
 * availability, and caching is left to Vungle. showAd sets video sound from the saved mute flag
 * before playing, and the pause and resume helpers forward to the plugin.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// AD SERVICE FOR VUNGLE ANDROID ONLY
/// </summary>
public class AdServiceVungleAndroid : IAdService
{
	// CONSTANTS
	private const string SERVICE_NAME				= "P31VungleCombo";
	private const string APP_ID_ANDROID				= "YOUR_VUNGLE_ANDROID_APP_ID";
	
	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
		VungleAndroid.init( APP_ID_ANDROID );
	}
	
	public bool hasAdReady(AdPlacement _placement)
	{
		return VungleAndroid.isVideoAvailable();
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		// automatic in vungle
	}
	
	public void showAd(AdPlacement _placement)
	{
		// want sound?
		bool soundEnabled	= !SaveManager.loadValueBool( "AudioMute" );
		VungleAndroid.setSoundEnabled( soundEnabled );
		// play the ad...
		VungleAndroid.playAd( false, string.Empty );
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
