/*
 * Serves four built-in test ads from Resources, cycling through them in a shuffled order. init
 * creates the hidden ad camera and the shuffled list, and cacheAd picks the next ad and loads its
 * material. showAd needs a prior cacheAd: it moves that ad to displayedAd, takes over the Android
 * back button, mutes audio if it was on, and shows the ad through the camera. When the inner ad
 * tears itself down it raises adClosedEvent, and adClosedHandler reverses each of those steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ad service that just shows an ad from the resources folder, this is used for testing appington properties.
/// Not to be actually used for any appington production games
/// </summary>
public class AdServiceAppingtonTest : IAdService
{
	private const string SERVICE_NAME			= "AppingtonTest";
	private const string AD_RESOURCE_PATH		= "AppingtonTestAds";
	private const string PREFAB_RESOURCE_PATH	= "Prefabs/AppingtonTestAd";
	private const string CAMERA_RESOURCE_PATH	= "Prefabs/Ad Camera";

	private List<AppingtonTestAd> ads;

	/// <summary>
	/// Starts at -1 so the first cacheAd increments it to 0 and picks the first ad of the shuffled
	/// list.
	/// </summary>
	private int lastCachedIndex	= -1;

	private AppingtonTestAd cachedAd;
	private AppingtonTestAd displayedAd;

	private GameObject adCamera;

	/// <summary>
	/// Holds whatever back-button callback was set before showAd, so adClosedHandler can put it
	/// back.
	/// </summary>
	public static System.Action temporarilyStoredBackAction;
	/// <summary>
	/// Remembers whether audio was on when the ad appeared, so returnGameAudio only switches on
	/// audio that muteGameAudio switched off.
	/// </summary>
	private bool wasAudioEnabledWhenAdWasShown	= true;

	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
		// preload
		this.adCamera	= ResourcesHelper.LoadAndInstantiate( CAMERA_RESOURCE_PATH );
		adCamera.SetActive( false );
		// load up the images to be preloaded...
		this.ads	= new List<AppingtonTestAd>( 4 );
		this.ads.Add( new AppingtonTestAd( "progressive",	"16", "http://www.progressive.com" ) );
		this.ads.Add( new AppingtonTestAd( "walgreens",		"17", "https://play.google.com/store/apps/details?id=com.usablenet.mobile.walgreen" ) );
		this.ads.Add( new AppingtonTestAd( "galaxylegend",	"18", "https://play.google.com/store/apps/details?id=com.tap4fun.galaxyempire2_android" ) );
		this.ads.Add( new AppingtonTestAd( "papapear",		"19", "https://play.google.com/store/apps/details?id=com.midasplayer.apps.papapearsaga" ) );
		// shuffle
		this.ads	= new List<AppingtonTestAd>( ArrayTools.shuffleArray<AppingtonTestAd>( this.ads.ToArray() ) );
	}

	public bool hasAdReady(AdPlacement _placement)
	{
		// True only between a cacheAd and the next showAd, because showAd clears cachedAd.
		return !( this.cachedAd == null );
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		lastCachedIndex++;
		// Wraps the index around the list: with four ads it runs 0, 1, 2, 3, then 4 resets to 0,
		// and a negative value also resets to 0.
		if( this.lastCachedIndex < 0 || this.lastCachedIndex >= ads.Count )
		{
			this.lastCachedIndex	= 0;
		}
		// cache the next texture
		this.cachedAd	= this.ads[ this.lastCachedIndex ];
		// The material is loaded at cache time, so showAd only has to instantiate the prefab.
		this.cachedAd.cacheTexture();
	}

	/// <summary>
	/// Set true in showAd and false at the end of adClosedHandler, so it marks that an ad of this
	/// service is on screen.
	/// </summary>
	public static bool adExists = false;

	public void showAd(AdPlacement _placement)
	{
		adExists = true;
        Lantalin.updateTouches = false;

		// store all the old action and replace it with our own
		temporarilyStoredBackAction		= AndroidBackButton.onPressCallback;
		// While the ad is up, the back button closes it instead of running the game's own action.
		AndroidBackButton.onPressCallback	= closeAdCallback;
		// mute audio
		muteGameAudio();
		// show ad
		this.adCamera.SetActive( true );
		// The ad shown is whatever cachedAd holds, and clearing it makes hasAdReady false until
		// the next cacheAd.
		this.displayedAd	= this.cachedAd;
		this.cachedAd		= null;
		// Subscribed before display so that every way the ad is destroyed (ad tap, close button or
		// back button) reaches adClosedHandler.
		this.displayedAd.adClosedEvent	+= this.adClosedHandler;
		this.displayedAd.displayAndPlay( this.adCamera.camera );
	}

	private void adClosedHandler()
	{
		// Ad objects are reused as the index cycles, so unsubscribing here stops handlers piling
		// up on later shows.
		this.displayedAd.adClosedEvent	-= this.adClosedHandler;
		this.displayedAd	= null;
		// disable the camera
		this.adCamera.SetActive( false );

        Timer.doThisAndSelfDestruct(0.3f, delegate
        {
            Lantalin.updateTouches = true;
        });

		// restore audio
		returnGameAudio();
		// restore android button functionality
		AndroidBackButton.onPressCallback	= temporarilyStoredBackAction;
		// Cleared so the stored callback is not restored a second time later.
		temporarilyStoredBackAction			= null;

		if( Lantalin.instance.state == LantalinState.Menu )
		{
			QuitConfirmation.enableQuittingWithBackButton();
		}

		adExists = false;
	}

	private void muteGameAudio()
	{
		// The saved AudioMute flag is true when muted, so audio counts as enabled when it is
		// false.
		this.wasAudioEnabledWhenAdWasShown = !SaveManager.loadValueBool( "AudioMute" );
		if( this.wasAudioEnabledWhenAdWasShown == true )
		{
			Lantalin.dispatchEvent( new BoolPEventObject( PEvent.ToggleAudioOff, true ) );
		}
	}

	private void returnGameAudio()
	{
		if( this.wasAudioEnabledWhenAdWasShown == true )
		{
			Lantalin.dispatchEvent( new PEventObject( PEvent.ToggleAudioOn ) );
		}
		// else ignore it...
	}

	private void closeAdCallback()
	{
		// Clears the callback first, then destroy raises adClosedEvent, whose handler restores the
		// saved back action.
		AndroidBackButton.onPressCallback	= null;
		if( this.displayedAd != null )
		{
			this.displayedAd.destroy();
		}
	}

	// ----------------------------------------------------------------------
	// Inner Class
	// ----------------------------------------------------------------------
	
	private class AppingtonTestAd
	{
		// may not consist the extension specifier
		public string textureName		= string.Empty;
		public string placementID		= string.Empty;
		public string url				= string.Empty;
		
		private Material adMaterial;
		
		private GameObject gameObject;
		private TouchableCollider callbackButtonPositive;
		private TouchableCollider callbackButtonNegative;
		
		/// <summary>
		/// Guards against tearing down twice, for example when taps on the ad and on the close
		/// button both arrive, or the back button follows one of them.
		/// </summary>
		private bool isDestroyed;
		
		public event System.Action adClosedEvent;
		
		public AppingtonTestAd( string _textureName, string _placementID, string _url )
		{
			this.textureName	= _textureName;
			this.placementID	= _placementID;
			this.url			= _url;
		}
		
		public void cacheTexture()
		{
			// Loads a material named after the ad, for example AppingtonTestAds/walgreens.
			this.adMaterial	= Resources.Load<Material>( AD_RESOURCE_PATH+"/"+textureName );
		}
		
		public void displayAndPlay( Camera _renderCamera )
		{
			// Reset because the same ad object is displayed again on later cycles after an earlier
			// destroy.
			this.isDestroyed	= false;
			// instantiate the prefab
			this.gameObject		= (GameObject) GameObject.Instantiate( Resources.Load<GameObject>( PREFAB_RESOURCE_PATH ) );
			// positive button
			if( this.callbackButtonPositive == null )
			{
				// destroy sets both buttons to null, so each display adds fresh components to the
				// new prefab instance.
				this.callbackButtonPositive	= this.gameObject.AddComponent<TouchableCollider>();
			}
			// The material must be on the renderer before scale runs, since ScaleToHeight reads
			// its texture size.
			this.callbackButtonPositive.renderer.material		= this.adMaterial;
			this.callbackButtonPositive.onTouchOneTimeCallback	= this.openAndConvert;
			// negative button
			GameObject closePos	= this.gameObject.transform.FindChild( "ClosePosition" ).gameObject;
			GameObject closeX	= closePos.transform.FindChild( "CloseX" ).gameObject;
			closeX.transform.parent	= null;	// detach the close button so the scaling doesn't affect it
			if( this.callbackButtonNegative == null )
			{
				this.callbackButtonNegative	= closeX.AddComponent<TouchableCollider>();
			}
			// Both buttons end in destroy, which closes the ad; the ad button first opens its URL.
			this.callbackButtonNegative.onTouchOneTimeCallback	= this.destroy;
			// call script for scaling and positioning
			ScaleToHeight script	= this.gameObject.GetComponent<ScaleToHeight>();
			script.targetCamera		= _renderCamera;
			script.scale();
			// restore the positions
			closePos.transform.localScale	= Vector3.one;
			closeX.transform.parent			= closePos.transform;
			closeX.transform.localPosition	= Vector3.zero;
		}
		
		public void openAndConvert()
		{
			if( this.isDestroyed == true )
			{
				return;
			}
			// display the browser	
			Application.OpenURL( this.url );
			// kill it all
			this.destroy();
		}
		
		public void destroy()
		{
			if( this.isDestroyed == true )
			{
				return;
			}
			this.isDestroyed	= true;
			// get rid of the buttons first
			Object.Destroy( this.callbackButtonNegative );
			this.callbackButtonNegative		= null;
			Object.Destroy( this.callbackButtonPositive );
			this.callbackButtonPositive		= null;
			// kill the prefab
			Object.Destroy( this.gameObject );
			this.gameObject					= null;
			// dispose of the material resource
			Resources.UnloadAsset( this.adMaterial );
			this.adMaterial					= null;
			// notify listeners
			if( this.adClosedEvent != null )
			{
				// The service's adClosedHandler is the listener here, and it undoes the service's
				// show steps.
				this.adClosedEvent();
			}
		}
		
	}
}
