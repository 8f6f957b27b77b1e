/*
 * Decides when ads appear by reacting to broadcast game events. Static flags carry the startup-ad
 * and preroll decisions across instances of this module. Instance fields track whether the
 * coin-guy prompt may show, the last fanfare value and the round the prompt last appeared for.
 * Entering level selection arms the coin guy and, on rounds divisible by three, the preroll.
 * Entering the menu may schedule the prompt, and exiting the menu removes it and plays any armed
 * preroll. Once ads are disabled, the startup ad, menu prompt and preroll stop, but More Games and
 * an explicit coin-guy open still go through.
 */
using UnityEngine;
using System.Collections;

public class AdModule : AbstractModule
{
	/// <summary>
	/// Static, so an armed preroll survives this component being recreated; EnterLevelSelection
	/// sets it and ExitMenu consumes it once.
	/// </summary>
	private static bool mayShowPreroll;
	private bool mayShowCoinGuy;
	
	private GameObject clippyObject;
	
	public override void Awake() {
		base.Awake();
		mayShowCoinGuy = false;
	}
	
	/// <summary>
	/// Static, so the startup interstitial plays at most once while the app runs, even if the
	/// module is recreated.
	/// </summary>
	private static bool isStartupAdShown = false;
	private void Start() {
		//if this is the first time you open the app, don't show the interstital
		int roundCount = SaveManager.loadValueInt("RoundCount");
		// A saved round count below 1 marks the ad as already shown, so the first launch skips the
		// startup interstitial.
		if(roundCount < 1) isStartupAdShown = true;

		if(SaveManager.loadValueBool("adsRemoved")) disableAds();
	}
	
	private bool adsDisabled;
	
	private int fanfareParameter;

	public override void handleEvent(PEventObject _thisEvent) {
		PEvent _event = _thisEvent.m_event;
		switch(_event) {
			case PEvent.AdsRemoved :
				disableAds();
				break;
			case PEvent.OpenMoreGames :
				ValvorioAdManager.showMoreApps();
				break;
			case PEvent.OpenCoinGuyAdvert :
				ValvorioAdManager.show(AdPlacement.CoinGuy, AdDisplayResult.IncentivizedShown);
				hideClippy();
				break;
			case PEvent.EnterLevelSelection :
				fanfareParameter = 0;
				ValvorioAdManager.abortIncomingAdDisplay();
				mayShowCoinGuy = true;
				
				int count = SaveManager.loadValueInt("RoundCount");
				// Rounds 0, 3, 6 and so on arm the preroll, which then plays on the next ExitMenu.
				if(count % 3 == 0) mayShowPreroll = true;

				hideClippy();
				break;
			case PEvent.CompletedAchievement :
				mayShowCoinGuy = false;
				break;
			case PEvent.SplashEndingWithAd :
				if(adsDisabled) break;
					
				if(!isStartupAdShown) {
					ValvorioAdManager.show(AdPlacement.Startup, AdDisplayResult.NormalShown);
					isStartupAdShown = true;
					ValvorioAdManager.abortIncomingAdDisplay();
				}
				break;
			case PEvent.FanfareParameter :
				IntPEventObject intEvent = _thisEvent as IntPEventObject;
				fanfareParameter = intEvent.m_int;
				break;
			case PEvent.EnterMenu :
				if(adsDisabled) break;
				
				AdPlacement placement = AdPlacement.CoinGuy;
				bool hasAnyReady = ValvorioAdManager.hasAnyInterstitialsReady(placement);
				if(!hasAnyReady) {
					// Caching starts when nothing is ready, but hasAnyReady keeps its earlier
					// false value, so outside the editor the prompt waits for a later menu visit.
					ValvorioAdManager.cacheInterstitials(placement);
				}
				
				// A fanfare value of 5 blocks the prompt for this visit; EnterLevelSelection
				// resets the value to 0.
				mayShowCoinGuy = mayShowCoinGuy && fanfareParameter != 5;
				
				int roundCount = SaveManager.loadValueInt("RoundCount");				
				
				// && binds tighter than ||. The prompt qualifies on a new even round: lastRound 2
				// with roundCount 4 passes, but a second visit at round 4 does not. It also
				// qualifies whenever visitedFacebook and visitedPromo are both saved as true.
				if( (lastRound < roundCount && roundCount % 2 == 0) || 
					SaveManager.loadValueBool("visitedFacebook") && SaveManager.loadValueBool("visitedPromo") ) {
					if(mayShowCoinGuy) {
						if(hasAnyReady || Application.isEditor) {
							// The round is recorded and the flag cleared before the 2-second
							// coroutine starts, so a repeated EnterMenu can't queue a second
							// prompt.
							lastRound = roundCount;
							mayShowCoinGuy = false;
							this.StartCoroutine(showClippy(PEvent.OpenCoinGuyAdvert, "CoinManClippy", 2f));
						}
					}
				}
				break;
			case PEvent.ExitMenu :
				// Hiding runs before the adsDisabled check, so a prompt created earlier is removed
				// either way.
				hideClippy();
				ValvorioAdManager.abortIncomingAdDisplay();
				if(adsDisabled) break;
				this.StopAllCoroutines();
				
				if(mayShowPreroll) {
					mayShowPreroll = false;
					// The preroll is delayed with Invoke, which StopAllCoroutines does not cancel.
					// Clearing the static flag first means it plays once per arming.
					this.Invoke("showPreRoll", 0.3f);
				}
				break;
		}
	}
	
	private void showPreRoll() {
		ValvorioAdManager.show(AdPlacement.Preroll, AdDisplayResult.NormalShown);
	}
	
	/// <summary>
	/// Grants 25 coins through a CoinsReceived event and spawns the CoinRain effect.
	/// </summary>
	private void rewardFromAdCallback() {
		//gives x coins if the player watch a video
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, 25, false, false));
		T3D.instantiate("CoinRain");
	}
	
	private void disableAds() {
		if(adsDisabled) return;
		adsDisabled = true;
	}
	
	private int lastRound;
	/// <summary>
	/// Stops every coroutine on this component, which cancels a pending showClippy, and then
	/// destroys any existing prompt.
	/// </summary>
	private void hideClippy() {
		this.StopAllCoroutines();
		T3D.safeDestroy(ref clippyObject);
	}
	
	/// <summary>
	/// Waits _delay seconds, then creates or refreshes the prompt and hands it _clippyTouchAction.
	/// </summary>
	private IEnumerator showClippy(PEvent _clippyTouchAction, string _clippyMaterialName, float _delay = 5f)	
	{
		yield return new WaitForSeconds(_delay);
		
		//show clippy, aka animating "*Coinguy clip your name here*" orb
		createClippyObject(new PEventObject(_clippyTouchAction), _clippyMaterialName);
	}
	
	/// <summary>
	/// A prompt is created only if none exists. It comes from the CoinManClippy prefab whatever
	/// _materialName is, placed at viewport point (0.415, 0.015), four units in front of the Main
	/// Camera 3D camera. An existing prompt is reused. The material is applied only if
	/// ClippyMaterial/_materialName loads, and the event is then broadcast to every receiver in the
	/// prompt's hierarchy.
	/// </summary>
	private void createClippyObject(PEventObject _pEventObject, string _materialName) {
		if(clippyObject == null)
		{
			clippyObject = T3D.instantiate("CoinManClippy", GameObject.Find("Main Camera 3D").camera.ViewportToWorldPoint(new Vector3(0.415f, 0.015f, 4f)));
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver);
		}
		if(clippyObject != null)
		{
			Material _clippyMaterial = Resources.Load("ClippyMaterial/" + _materialName) as Material;
			if(_clippyMaterial != null)
			{
				clippyObject.BroadcastMessage("setMaterial", _clippyMaterial, SendMessageOptions.DontRequireReceiver);
			}
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
