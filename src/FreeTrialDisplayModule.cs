/*
 * Shows a free-run offer screen and tracks which free bonus the next round uses. On
 * EnterFreeTrialDisplay, showButtons waits briefly, builds the back and go buttons, and queues
 * sounds. It then sets one of two saved flags and spawns the matching visuals. EnterGame reads
 * those flags into the static lastRoundType. Leaving for level selection or the shop, or reaching
 * GameOver, clears both flags, so a flag set here only lasts until the round it was granted for
 * ends. ExitFreeTrialDisplay stops all coroutines and tears down the visuals and buttons.
 */
using UnityEngine;
using System.Collections;


public class FreeTrialDisplayModule : AbstractModule
{
	private T2DStateButton backButton;
	private T2DString titleText;
	private string title = "Free coin magnet run";
	
	private T2DStateButton goButton;
	private GameObject effectObject;
	private GameObject magnetObject;
	/// <summary>
	/// Static, so other classes can read the bonus type of the current round without a reference to
	/// this module; it is only rewritten on EnterGame.
	/// </summary>
	public static SpecialRoundType lastRoundType = SpecialRoundType.Normal;
	
	public override void handleEvent( PEventObject thisEvent )
	{
		switch( thisEvent.m_event )
		{
		case PEvent.EnterFreeTrialDisplay: 
			StopAllCoroutines();
			StartCoroutine(showButtons());
			// The Android back hook is set on enter and cleared on exit, so it can only fire while
			// this screen is up.
			AndroidBackButton.onPressCallback = onBack;
			break;
		case PEvent.ExitFreeTrialDisplay:
			AndroidBackButton.onPressCallback = null;
			StopAllCoroutines();
			destroyVisuals();
			break;
		// Clearing both flags here means a free bonus covers only the round that follows this
		// screen.
		case PEvent.EnterLevelSelection:
		case PEvent.EnterShop:
		case PEvent.GameOver:
			disableFreeRuns();
			break;
		case PEvent.Resume:
			break;
		case PEvent.EnterGame:
			// The magnet flag is checked first, so if both flags are set the round counts as
			// FreeCoinMagnet.
			if(SaveManager.loadValueBool("coinmagne_FREE")) {
				lastRoundType = SpecialRoundType.FreeCoinMagnet;
			} else if(SaveManager.loadValueBool("Coindoubler_free")) {
				lastRoundType = SpecialRoundType.FreeCoinDoubler;
			} else {
				lastRoundType = SpecialRoundType.Normal;
			}
			break;
		}
	}
	
	void disableFreeRuns()
	{
		SaveManager.saveValue("coinmagne_FREE", false);
		SaveManager.saveValue("Coindoubler_free", false);
	}
	
	/// <summary>
	/// A particle object that carries a CoinMagnetParticles component is ended through its own
	/// destroy call; any other effect object is destroyed directly.
	/// </summary>
	void destroyVisuals()
	{
		if(effectObject != null) {
			CoinMagnetParticles tmpSpecks = effectObject.GetComponent<CoinMagnetParticles>();
			if(tmpSpecks != null) {
				tmpSpecks.destroy();
				tmpSpecks = null;
			} else {
				Object.Destroy(effectObject);
			}
		}
		
		if(magnetObject != null) {
			Object.Destroy(magnetObject);
		}
		// This also stops the floatcoinMagnet loops and a showButtons call still waiting out its
		// delay, before the buttons tween out.
		StopAllCoroutines();
		StartCoroutine(destroyButtons());
	}
	
	private void safeTweenOut( T2DButton _b )
	{
		if( _b != null ) _b.tweenOutBounce();
	}
	
	private void safeTweenOut( T2DString _b )
	{
		if( _b != null ) _b.fadeOut();
	}
	
	/// <summary>
	/// Scales the transform between 1 and 1 + pingpongscale each frame. With scale 0.13 and speed
	/// 2, one full cycle takes 0.13 s. The loop ends once the transform compares equal to null,
	/// which Unity does after its object is destroyed.
	/// </summary>
	IEnumerator floatcoinMagnet(Transform _t, float pinpongSpeed, float pingpongscale)
	{
		float scale = 1;
		float pinpong = 0;
		while(_t != null) {
		    scale = 1 + Mathf.PingPong(pinpong, pingpongscale);
		    pinpong += Time.deltaTime * pinpongSpeed;
		   	_t.localScale = Vector3.one * scale;
			yield return null;
		}
		yield break;
	}
	
	/// <summary>
	/// Buttons are tweened out first and destroyed 0.25 s later, so the exit animation can play
	/// before the components go away.
	/// </summary>
	IEnumerator destroyButtons()
	{
		safeTweenOut( titleText );
		safeTweenOut( goButton );
		safeTweenOut( backButton );
		yield return new WaitForSeconds( 0.25f );
		
		T2D.safeDestroy<T2DStateButton>(ref backButton);
		T2D.safeDestroy<T2DStateButton>(ref goButton);
		T2D.safeDestroy<T2DString>(ref titleText);
	}
	
	IEnumerator showButtons()
	{
		// The buttons are not created until this wait is over, so an exit within 0.25 s stops the
		// coroutine before it creates anything.
		yield return new WaitForSeconds( 0.25f );
		
		if( backButton == null ) {
			backButton = gameObject.AddComponent< T2DStateButton >();
			backButton.setStateTo( LantalinState.LevelSelection );
			backButton.setEntity( T2DSpriteFrames.getFrame( 16 ) );
			backButton.setScale( Vector3.one * 1.4f );
			backButton.setTouchMultiplier( 2.0f );
			backButton.tweenIn();
			// x is the negative half of the screen width, scaled by
			// Lantalin.screenInverseScaleFactor, plus 55.
			backButton.setPosition( new Vector3( -Screen.width * .5f * Lantalin.screenInverseScaleFactor + 55.0f, 0, 0 ) );
		}
		
		if( goButton == null ) {
			goButton = gameObject.AddComponent< T2DStateButton >();
			goButton.setStateTo( LantalinState.Game );
			goButton.setEntity( T2DSpriteFrames.getFrame( 21 ) );
			goButton.setPosition( new Vector3( 0, -250f, 0 ) );
			goButton.setScale( Vector3.one * 2.3f );
			goButton.tweenIn();
		}
		
		// The sounds fire at 0.1, 0.35, 0.6, 0.85 (two at once) and 1.1 seconds.
		float delayAddition = 0.25f;
		float delay = 0.1f;
		
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "SlamInScreen" ) );
		delay += delayAddition;
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "CoinsReceived" ) );
		delay += delayAddition;
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "CoinsReceived" ) );
		delay += delayAddition;
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "CoinsReceived" ) ); 
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "CoinsReceived" ) ); 
		delay += delayAddition;
		dispatchDelayedEvent( delay, new MessagePEventObject( PEvent.EffectAudio, "CoinCountDing" ) ); 
		
		// Only round counts ending in 5 grant the magnet: 5, 15 or 25 give the magnet, and 12 or
		// 20 give the doubler.
		if(SaveManager.loadValueInt("RoundCount") % 10 == 5) {
			title = "Free coin magnet run";
			SaveManager.saveValue("coinmagne_FREE", true);
			
			magnetObject = T3D.instantiateRaw("MagnetFreeIcon") as GameObject;
			// Two float loops run at different speeds and scales, one on the MarkerObject child
			// and one on the RotateThis child.
			StartCoroutine(floatcoinMagnet(magnetObject.GetComponentInChildren<MarkerObject>().transform, 2, 0.13f));
			StartCoroutine(floatcoinMagnet(magnetObject.GetComponentInChildren<RotateThis>().transform, 0.2f, 0.2f));
			effectObject = T3D.instantiateRaw("CoinMagnetParticles") as GameObject;
		} else {
			SaveManager.saveValue("Coindoubler_free", true);
			title = "Free coin doubler run";
			effectObject = T3D.instantiateRaw("CoinDoublerParticles") as GameObject;
		}
		// The title string is picked above before the text is created. An existing titleText is
		// kept, and its text does not change.
		if( titleText == null ) {
			titleText = T2DString.createString<T2DString>( title, new Vector3( 0, 250f, 0 ), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold );
			titleText.slamInScreen();
		}
	}
	
	private void onBack()
	{
		Lantalin.instance.changeStateTo( LantalinState.LevelSelection );
	}
}
