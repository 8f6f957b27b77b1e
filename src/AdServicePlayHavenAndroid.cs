using UnityEngine;
using Prime31;

/// <summary>
/// AD SERVICE FOR PLAYHAVEN ANDROID (NOT YET OPERATIONAL!)
/// </summary>
public class AdServicePlayHavenAndroid : IAdService
{
	// CONSTANTS
	private const string SERVICE_NAME				= "PlayHavenAndroid";
	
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
		// Always false, so this service never shows an ad even when it is in the rotation.
		return false;
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		
	}
	
	public void showAd(AdPlacement _placement)
	{

	}
}
