/*
 * Puts the AppLovin SDK behind IAdService. init starts the SDK and creates a GameObject carrying a
 * ValvorioAppLovinProxy, and the proxy's rewardLoadedEvent sets hasRewardAd. cacheAd loads a
 * rewarded or plain interstitial, and showAd clears the flag before showing a rewarded one.
 * hasAdReady reports only that flag, whatever the placement.
 */
using UnityEngine;

public class AdServiceAppLovinMulti : IAdService
{
	private const string SERVICE_NAME = "AppLovinMulti";
	
	// keys. Prod
	private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

	private const AdPlacement REWARDED_PLACEMENT = AdPlacement.CoinGuy;

	
	// others
	private const string PROXY_OBJECT_NAME = "ValvorioAppLovinProxy";
	private bool hasRewardAd = false;
	private ValvorioAppLovinProxy proxy;
	
	public AdServiceAppLovinMulti() {}

	public string getName()
	{
		return SERVICE_NAME;
	}

	public void init()
	{
		AppLovin.InitializeSdk();
	
		// Add a listener so we can listen for events
		GameObject proxyObject = new GameObject( PROXY_OBJECT_NAME );


		proxy = proxyObject.AddComponent<ValvorioAppLovinProxy>();
		proxy.rewardLoadedEvent += onRewardAdLoaded;
		// The SDK is told the listener's GameObject name, so this string must match the name given
		// to proxyObject above.
		AppLovin.SetUnityAdListener(PROXY_OBJECT_NAME);
	}
	
	public bool hasAdReady ( AdPlacement _placement )
	{
		return hasRewardAd;
	}

	public void cacheAd( AdPlacement _placement )
	{
		switch( _placement )
		{
		case REWARDED_PLACEMENT:	AppLovin.LoadRewardedInterstitial();
			break;
		default:					AppLovin.PreloadInterstitial();
			break;
		}
	}
	public void showAd ( AdPlacement _placement )
	{
		switch ( _placement )
		{
		// Cleared before showing, so readiness is reported again only after the next rewarded load
		// fires onRewardAdLoaded.
		case REWARDED_PLACEMENT:	hasRewardAd = false;
			AppLovin.ShowRewardedInterstitial();
			break;
		default:					AppLovin.ShowInterstitial();
			break;
		}
	}
	
	private void onRewardAdLoaded()
	{
		hasRewardAd = true;
	}
}
