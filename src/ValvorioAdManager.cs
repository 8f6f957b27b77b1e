using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Ads are managed from this class. The main system works like this:
/// 1) Each placement of interstitial loops through the list of services and
/// shows the ad of the first service that has one ready.
/// 2) Incentivized requests try the services that support incentivized ads first.
/// 3) Keeps retrying every second if no interstitials are available on the selected placement,
/// until we find an interstitial or stop the retrying for some other reason.
/// 4) When we've showed something or need to stop displaying an ad for some other reason,
/// the retry Timer is reset. (cancelAttemptingToShowAd)
/// </summary>
public class ValvorioAdManager : MonoBehaviour
{
	/// <summary>
	/// Not used as a default by the methods below; they default to AdPlacement.Default.
	/// </summary>
	public const AdPlacement DEFAULT_AD_PLACEMENT	= AdPlacement.Preroll;

	private static ValvorioAdManager Instance;
	
	private GameObject clippyObject;

	/// <summary>
	/// Set once by disableAds and never reset; it also persists across launches through the
	/// adsRemoved save key.
	/// </summary>
	public static bool adsDisabled		{ get; private set; }						// iap has been turned on

	private List<IAdService> adServices;											// implemented services, can have multiple implementations of the same interface
	private List<IAdService> adServicesIncentivized;								// a separate list for ad networks that support incentivized (video) adds	
	
	private Timer retryTimer;														// if no ad is at hand, just keep on trying

	void Awake()
	{
		// When ads are removed, Instance, the service lists and the retry timer are all left null,
		// so every static entry point returns early.
		if( SaveManager.loadValueBool( "adsRemoved" ) == true )
		{
			disableAds();
		}
		else
		{
			this.retryTimer			= Timer.create();
		    this.adServices			= new List<IAdService>();
		    this.adServicesIncentivized	= new List<IAdService>();
		    // AdColony and AppLovin are added to both lists, so they can serve rewarded and normal
		    // requests alike.
		    this.loadService<AdServiceAdColonyMulti>( true );
		    this.loadService<AdServiceAppLovinMulti>( true );
		    // Vungle is left out on Android API level 15.
		    if( ValvorioAndroidTools.apiLevel != ValvorioAndroidTools.ANDROID_API_15_ICE_CREAM_SANDWICH_MR1 )
		    {
		    	this.loadService<AdServiceVungleAndroid>( false );
		    }
		    this.loadService<AdServiceP31AdMobAndroid>();
		    // Only the normal list is shuffled; the rewarded list keeps its load order.
		    this.shufflePriorityList();
		    // avoid spamming inits, have init code at the same time as service itself
		    foreach( IAdService service in this.adServices )
		    {
		    	service.init();
		    }
		    
		    // Set last, so static calls do nothing until every service has been initialised.
		    Instance = this;
		}
	}

	private void shufflePriorityList()
	{
		this.adServices			= new List<IAdService>( ArrayTools.shuffleArray<IAdService>( this.adServices.ToArray() ) );
	}

	void Start()
	{
		this.cacheMoreApps();
		// no need to run further
		if( adsDisabled == true )
			return;
		// cache at least one of every type
		this.cacheOneInterstitial( AdPlacement.Preroll );
		this.cacheOneInterstitial( AdPlacement.CoinGuy );
	}

	public static void disableAds()
	{
		if( adsDisabled == true )
			return;
		
		// Any pending retry is stopped before the flag is set, so a queued retry cannot show an
		// ad.
		abortIncomingAdDisplay();
		Lantalin.dispatchEvent( new PEventObject( PEvent.AdsRemoved ) );
		adsDisabled		= true;
		
		SaveManager.saveValue( "adsRemoved", true );
	}
	
	public static void showMoreApps()
	{
		if( Instance == null )
			return;
		
		Instance.openMoreGamesView();
	}

	public static void cacheInterstitials( AdPlacement _placement = AdPlacement.Default )
	{
		if( adsDisabled == true )
			return;
		
		if( Instance == null )
			return;
		
		Instance.cacheOneInterstitial( _placement );
	}

	public static AdDisplayResult show( AdPlacement _placement = AdPlacement.Default, AdDisplayResult _preferredResult = AdDisplayResult.NormalShown )
	{
		if( ValvorioAdManager.adsDisabled == true )
			return AdDisplayResult.Fail;
		
		if( Instance == null )
		{
			return AdDisplayResult.Fail;
		}
		
		// On Fail, a retry is already scheduled, and it may show an ad later without any further
		// call.
		AdDisplayResult result	= Instance.displayAndReload( _placement, _preferredResult );
		// keep things spinning with service order!
		Instance.shufflePriorityList();
		
		return result;
	}

	public static void abortIncomingAdDisplay()
	{
		// no instance running?
		if( Instance == null )
			return;
		
		Instance.cancelAttemptingToShowAd();
	}
	
	public static bool hasMoreAppsCacheReady()
	{
		// Always false.
		return false;
	}

	public static bool hasAnyInterstitialsReady( AdPlacement _placement )
	{
		if( ValvorioAdManager.adsDisabled == true )
		{
			return false;
		}
		
		if( Instance == null )
		{
			return false;
		}
		
		return Instance.hasAnyInterstitialReady( _placement );
	}

	private AdDisplayResult displayAndReload( AdPlacement _placement, AdDisplayResult _preferredResult = AdDisplayResult.NormalShown )
	{
		// start searching the one incentivized ad network first if we have a corresponding setup
		if( _preferredResult == AdDisplayResult.IncentivizedShown )
		{
			// Rewarded services are tried first; a fail then falls through to normal ads, which
			// report NormalShown.
			AdDisplayResult incentivizedResult	= showAdOnFirstAvailableServiceAndReCache( _placement, ref this.adServicesIncentivized, AdDisplayResult.IncentivizedShown );
			// got an incentivized ad
			if( incentivizedResult != AdDisplayResult.Fail )
			{
				return incentivizedResult;
			}
		}
		// still no incentivized to show, move on to the other ones
		AdDisplayResult normalResult	= this.showAdOnFirstAvailableServiceAndReCache( _placement, ref this.adServices, AdDisplayResult.NormalShown );
		// normal succeeded
		if( normalResult != AdDisplayResult.Fail )
		{
			return normalResult;
		}
		// seems like nothing is ready yet... retry pls
		this.retryTimer.setTimer( 1.0f, delegate { repeatedTryToShow( _placement, _preferredResult ); } );
		// fail, deal with it
		return AdDisplayResult.Fail;
	}

	private AdDisplayResult showAdOnFirstAvailableServiceAndReCache( AdPlacement _placement, ref List<IAdService> _serviceList, AdDisplayResult _successCode )
	{
		// see if we can show something right away
		foreach( IAdService service in _serviceList )
		{
			// The first service in list order wins, so the order set by the shuffle is the
			// priority.
			if( service.hasAdReady( _placement ) == true )
			{
				// show ad
				service.showAd( _placement );
				// cache one ready for when the ad closes (not for startup, it is not timed and would be wasteful)
                if (_placement != AdPlacement.Startup)
                {
                    // Re-caches right after show, so the next ad loads while this one is on
                    // screen.
                    service.cacheAd(_placement);
                }
				
				return _successCode;
			}
		}
		// fail
		return AdDisplayResult.Fail;
	}
	
	private void repeatedTryToShow( AdPlacement _placement, AdDisplayResult _desiredResult )
	{
		AdDisplayResult result	= AdDisplayResult.Fail;
		if( _desiredResult == AdDisplayResult.IncentivizedShown )
		{
			result	= showAdOnFirstAvailableServiceAndReCache( _placement, ref this.adServicesIncentivized, _desiredResult );
		}
		// started out with incentivized, but could not find it
		if( result == AdDisplayResult.Fail )
		{
			result	= showAdOnFirstAvailableServiceAndReCache( _placement, ref this.adServices, AdDisplayResult.NormalShown );
		}
		// in this case fail means ALL fail
		if( result != AdDisplayResult.Fail )
		{
			// The retry chain ends only on success or cancelAttemptingToShowAd; with nothing ready
			// it retries every second with no limit.
			this.retryTimer.resetClear();
		}
		else
		{
			this.retryTimer.setTimer( 1.0f, delegate { repeatedTryToShow( _placement, _desiredResult); } );
		}
	}
	
	private void cancelAttemptingToShowAd()
	{
		// Null when ads were disabled in Awake.
		if( this.retryTimer == null )
		{
			return;
		}
		this.retryTimer.resetClear();
	}
	
	private void loadService<T>( bool _isIncentivizedAdSupported = false ) where T : IAdService
	{
		// Each service needs a public parameterless constructor.
		IAdService service	= (IAdService) Activator.CreateInstance( typeof( T ) );
		this.adServices.Add( service );

		if( _isIncentivizedAdSupported == true )  // can be true only once for a service
		{
			// The same instance goes in both lists, so the two lists share its cache state.
			this.adServicesIncentivized.Add( service );
		}
	}
	
	private bool hasAnyInterstitialReady( AdPlacement _placement )
	{
		if( ValvorioAdManager.adsDisabled == true )
		{
			return false;
		}
		
		foreach( IAdService service in this.adServices )
		{
			if( service.hasAdReady( _placement ) == true )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void cacheOneInterstitial( AdPlacement _placement )
	{
		if( ValvorioAdManager.adsDisabled == true )
		{
			return;
		}
		
		foreach( IAdService service in this.adServices )
		{
			// skip services that already have an ad ready
			if( service.hasAdReady( _placement ) == true )
			{
				// Services that are already ready are skipped, so each service holds at most one
				// cached ad here.
				continue;
			}
			// cache one for this service
			service.cacheAd( _placement );
		}
	}
	
	private void cacheMoreApps()
	{

	}
	
	private void openMoreGamesView()
	{
		// Shows only when an ad is ready now, and the check covers normal services only.
		if( this.hasAnyInterstitialReady( AdPlacement.Preroll ) == true )
		{
			this.displayAndReload( AdPlacement.Preroll );
		}
	}
}
