/*
 * Drives the boot splash through a chain of load events: when the game has loaded it adds the
 * splash sprite and requests rooms, when rooms have loaded it requests audio, and when audio has
 * loaded it runs the shrink animation and goes to either the first game or the menu. The camera
 * clears to a solid colour during the splash and switches to depth clearing on exit.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashModule : AbstractModule {
	private SpriteEngine spriteEngine;
    private int animateFrameId;
	
	/// <summary>
	/// A static event raised on EnterSplash; the null check skips it when nothing has subscribed.
	/// </summary>
	public static event Action LantalinLoadToSplashComplete;
	
	public void Start() {
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		
		spriteEngine = T2D.spriteEngine;
	}
	
	public override void handleEvent(PEventObject thisEvent) {
		switch (thisEvent.m_event) {
		case PEvent.EnterSplash:
			Camera.main.clearFlags = CameraClearFlags.SolidColor;
			
			if (LantalinLoadToSplashComplete != null) LantalinLoadToSplashComplete();
			break;
		case PEvent.LoadStateGameComplete:
			StartCoroutine(onGameLoadComplete());
			break;
		case PEvent.LoadStateRoomsComplete:
			Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateAudio));
			break;
		case PEvent.LoadStateAudioComplete:
			onAudioLoadComplete();
			break;
		case PEvent.ExitSplash:
			Camera.main.clearFlags = CameraClearFlags.Depth;
			break;
		}
	}
	
	/// <summary>
	/// Powerups and coins are enabled before the state change, so the very first round starts with
	/// them on.
	/// </summary>
	private void runFirstTimeGame() {
		// initial
		PowerupSpawner.powerupsEnabled = true;
		CoinSpawner.setCoinsAllowed(true);
		
		Lantalin.instance.changeStateTo(LantalinState.Game);
	}
	
	private void onAudioLoadComplete() {
		StartCoroutine(splashAnimation());
	}
	
	private void onRoomLoadComplete() {
		
	}
	
	private IEnumerator onGameLoadComplete() {
        // create splashframe
        animateFrameId = spriteEngine.addSprite(Vector3.zero, T2DSpriteFrames.getFrame(12));
        yield return new WaitForSeconds(0.1f);
	
		Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateRooms));
    }
	
	private IEnumerator splashAnimation() {
		// The sprite scales from one to zero over 0.3 seconds; the 0.5 second wait lets the tween
		// finish before the sprite is removed.
		spriteEngine.addTweenToSprite(animateFrameId, TweenProperty.scale, TweenStyle.in_quad, Vector3.one, Vector3.zero, 0.3f);
        yield return new WaitForSeconds(0.5f);
  
        spriteEngine.removeTweens(animateFrameId);
        spriteEngine.removeSprite(animateFrameId);
		
		// track boottime
		BootupTimer.end();
		
		// With no rounds played the game starts at once; otherwise SplashEndingWithAd is sent and
		// the menu opens after 0.55 seconds.
		if (SaveManager.loadValueInt("RoundCount") == 0) {
			runFirstTimeGame();
		} else {
			Lantalin.dispatchEvent(new PEventObject(PEvent.SplashEndingWithAd));
			yield return new WaitForSeconds(0.55f);
			
			// enter menu
			Lantalin.instance.changeStateTo(LantalinState.Menu);
		}
	}

	private void playIntroAnimation() {
		// don't play if user has played before
		if (SaveManager.loadValueInt("boots") > 1) return;
		
		string nameOfMovieFile = "sto_promo_360p_h264_400kbps.mp4";

		// The larger screen side picks the file, so a 1280 by 720 screen gets the 720p movie and
		// an 800 by 480 screen keeps the 360p one.
		if (Mathf.Max(Screen.height, Screen.width) >= 1024) {
			nameOfMovieFile = "sto_promo_720p_h264_400kbps.mp4";
		}
		
		const uint backgroundColor = 0;
        Prime31.EtceteraAndroid.playMovie (nameOfMovieFile, backgroundColor, false, Prime31.EtceteraAndroid.ScalingMode.AspectFit, false);
	}
}
