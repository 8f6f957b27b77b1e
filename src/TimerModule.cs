/*
 * Runs the round clock. handleEvent resets it on EnterGame, plays a timed intro on StartCountdown
 * that ends by dispatching StartGame, and StartGame unpauses it. Update then counts timer down
 * each frame and redraws the minutes:seconds text only when the whole-second value drops. It sends
 * TimerTick for the last few seconds and dispatches GameOver at zero. Both paused and sleep halt
 * counting; sleep is held by the timerSleep coroutine, which is started and stopped by its string
 * name. In modes other than Normal and PrinterJam the module only plays the intro or does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerModule : AbstractModule
{
    private float		gameLength;
    private bool		sleep;
    /// <summary>
    /// Starts true so the clock holds still until StartGame or Resume clears it; Pause, GameOver
    /// and EnterGame set it again.
    /// </summary>
    private bool		paused				= true;
    private float		timer;
    /// <summary>
    /// Whole seconds last shown, kept at the ceiling of timer so the text is rebuilt only when this
    /// value changes.
    /// </summary>
    private int			timerSeconds;
    private T2DString	uiText;
    /// <summary>
    /// Set once timer reaches zero; it blocks AddTime so a finished round can't be extended.
    /// </summary>
    private bool		ended;
    /// <summary>
    /// TimerTick events and bouncing text start once timerSeconds is at or below this; with 5, each
    /// second from 5 downward triggers a tick.
    /// </summary>
    private int			endCounter			= 5;
    
    
    /// <summary>
    /// Set by ActivateBuzz; while it is not None, the countdown skips its opening objective line.
    /// </summary>
    private BuzzType activeBuzz;
    
    
    
    
    public TimerModule()
	{
		
    }
	
	
	
	public override void handleEvent( PEventObject thisEvent )
	{
		// Car mode ignores every event. The other modes that are neither Normal nor PrinterJam
		// react only to StartCountdown, so they get the intro text but no clock.
		if(Lantalin.gameMode != GameMode.Normal &&
			Lantalin.gameMode != GameMode.PrinterJam )
		{
			if ( Lantalin.gameMode == GameMode.Car )
				return;
			
			//if thisEvent is not a countdown, return
			if ( thisEvent.m_event != PEvent.StartCountdown )
				return;
		}
		
		
		switch ( thisEvent.m_event ) 
		{
		case PEvent.EnterGame:			
			ended = false;		
			paused = true;						
			sleep = false;		
			// A sleep left over from the last game would end a new sleep early.
			StopCoroutine( "timerSleep" );
			gameLength = getLength();		
			timer = gameLength;
			endCounter = 5;		
			// With the 60-second length this shows 1:00, and Update first redraws once timer is at
			// or below 59.
			timerSeconds = Mathf.FloorToInt(gameLength);
			break;		
		case PEvent.ExitGame:			
			StartCoroutine(hide());
			break;				
		case PEvent.EnterTutorial:			
			IntPEventObject enterTutorialParameters = (IntPEventObject)thisEvent;
			StartCoroutine(enterTutorial(enterTutorialParameters.m_int));			
			break;						
		case PEvent.Pause:					
			paused = true;			
			break;		
		case PEvent.Resume:
			paused = false;			
			break;				
		case PEvent.AddTime:			
			if(!ended)
			addTime(((FloatPEventObject)thisEvent).m_float);						
			break;				
		case PEvent.GameOver:			
			paused = true;
			// Started by name, unlike most coroutines here; paused is set first so Update stops
			// counting during the announcement.
			StartCoroutine("gameOver");
			break;				
		case PEvent.StartGame:					
			paused = false;			
			break;			
		case PEvent.StartCountdown:			
			StartCoroutine(countdown());									
		
			// Only Normal mode shows the clock two seconds into the countdown; in PrinterJam it
			// first appears when Update or addTime redraws it.
			if ( Lantalin.gameMode == GameMode.Normal )
			{
				StartCoroutine(show(2.0f, true));	
			}
			
			break;			
		case PEvent.ActivateBuzz:			
			activeBuzz = ((BuzzPEventObject)thisEvent).buzzType;						
			break;				
		case PEvent.DeActivateBuzz:			
			activeBuzz = BuzzType.None;
			break;					
		case PEvent.TimerSleepStarted:			
			// A restart drops the remaining sleep instead of adding to it. For example, a 2-second
			// sleep with 1 second left, followed by a new 3-second sleep, ends 3 seconds later.
			if ( sleep ) 				
				StopCoroutine( "timerSleep" );			
			
			sleep = true;			
			// Started by string name so that StopCoroutine("timerSleep"), here and in EnterGame,
			// can find it.
			StartCoroutine( "timerSleep",  ((FloatPEventObject)thisEvent).m_float );
			break;									
		}		
	}
	
	
	
	
	
	private int getLength()
	{		
		int selectedMode = 0;				
		switch (selectedMode) 
		{
		case 0:
			return 60;												
		case 1:
			return 65;			
		case 2:
			return 70;			
		case 3: 
			return 75;							
		case 4:
			return 80;			
		case 5:
			return 85;			
		}
		
		return 60;		
	}
	
	
	
	
	
	
	private void addTime(float addition)
	{
		timer += addition;		
		// Uses the ceiling, so added time can raise the shown seconds: timer 4.3 plus 10 gives
		// 14.3 and shows 15. This redraw has no bounce, even inside the last five seconds.
		timerSeconds = Mathf.CeilToInt(timer);

		
		showTime(0, false);
		
	}
	
	
	
	
	
	public void Update(){
		
		// Endless and Pointless have no time limit, so the clock never runs in those modes.
		if(Lantalin.gameMode == GameMode.Endless ||
			Lantalin.gameMode == GameMode.Pointless )
		{
			return;
		}
		
		
		if (paused)
			return;

		if (sleep) 
			return;
		
		//time to exit
		timer -= ConstantTime.deltaTime;
		// Once this module handles GameOver it sets paused, so later frames return before reaching
		// here.
		if (timer <= 0) {
			
			ended = true;
			
			Lantalin.dispatchEvent( new PEventObject( PEvent.GameOver ) );
		}
		
		
		
		//update the time to display
		if (Mathf.CeilToInt(timer) < timerSeconds) {
			
			timerSeconds = Mathf.CeilToInt(timer);

			if(timerSeconds <= endCounter)
			{
				Lantalin.dispatchEvent( new IntPEventObject(PEvent.TimerTick, timerSeconds ));				
				showTime(0, true);

			}
			else
				showTime(0, false);

		}

	}
	
	
	
	
	
	
	
	/// <summary>
	/// Draws immediately when delay is zero or less; otherwise it draws after the delay through the
	/// show coroutine.
	/// </summary>
	private void showTime(float delay, bool _transitions)
	{
		if (delay > 0)
			StartCoroutine(show(delay, _transitions));
		else
			showTimeText( _transitions );
	}
	
	
	
	
	
	
	private void showTimeText( bool _tweenTransition )
	{
		
		
		// The old string is destroyed first so each redraw leaves a single clock text on screen.
		T2D.safeDestroy( ref uiText );
			
		string timeString = buildString(timerSeconds);
		uiText = T2DString.createString( timeString, new Vector3( ((Screen.width*0.5f)*Lantalin.screenInverseScaleFactor)-160f, Camera.main.orthographicSize-10f, 0), 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Silver );

		if( _tweenTransition )
			uiText.bounceOnceFast(0);
		
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Counts _time down only while not paused, so a Pause during a sleep lengthens it in real
	/// time. When the time runs out it clears sleep, which lets Update resume counting, and then
	/// sends TimerSleepEnded.
	/// </summary>
	private IEnumerator timerSleep( float _time )
	{
		
		while( _time > 0 )
		{
			if (!paused) 
			{
				_time -= Time.deltaTime;
			}
	
			yield return null;
		}
		
		
		sleep = false;
		
		Lantalin.dispatchEvent( new PEventObject( PEvent.TimerSleepEnded ));
	
	}
	
	
	
	
	
	
	private IEnumerator show( float _delay, bool _tweenTransition )
	{
		
		yield return new WaitForSeconds(_delay);
		showTimeText( _tweenTransition );
	}
	
	
	
	
	
	/// <summary>
	/// Formats timerSeconds as minutes and zero-padded seconds; for example, 65 gives 1:05 and 60
	/// gives 1:00.
	/// </summary>
	private string buildString(int time)
	{		
		float exactMinutes = timerSeconds /60.0f;
		int minutes = Mathf.FloorToInt(exactMinutes);		
		float remainder = timerSeconds%60;
		int seconds = Mathf.CeilToInt(remainder);
		
		string secondsPart= null;		
		if ( seconds < 10) 
		{
			secondsPart = ":0" + seconds.ToString();
		}
		else
		{		
			secondsPart = ":" + seconds.ToString();			
		}
		
		
		
		string minutesPart = minutes.ToString();
		return minutesPart + secondsPart;
	}
	
	
	
	
	/// <summary>
	/// Gives the fade a quarter second before the text is destroyed.
	/// </summary>
	private IEnumerator hide()
	{	
		
		if( uiText != null )
			uiText.fadeOut(0);
		
		yield return new WaitForSeconds(0.25f);
		
		
		T2D.safeDestroy( ref uiText );
	}
	
	
	
	
	private IEnumerator gameOver()
	{
		tweenText("TIME IS UP");
			
		yield return new WaitForSeconds(0.75f);
		
		AsyncOperation unload = Resources.UnloadUnusedAssets();
		yield return unload;
		GC.Collect();
		
		// PrepareFanfare goes out before the switch to Menu; ValvorioMenuModule uses it to hold
		// back its settings button when entering the menu.
		Lantalin.dispatchEvent( new PEventObject( PEvent.PrepareFanfare ));	
		Lantalin.instance.changeStateTo( LantalinState.Menu );		
	}
	
	
	
	
	
	
	private IEnumerator enterTutorial( int _tutorialNumber )
	{	
		// Waits three seconds, then asks for the numbered tutorial.
		yield return new WaitForSeconds(3.0f);		
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.StartTutorial, _tutorialNumber ));				
	}
	
	
	
	/// <summary>
	/// Intro timeline: after 0.5 s, the objective line unless a buzz is active; 1 s later, the mode
	/// line; 1 s later, GET READY; 1 s later, StartGame, whose handler unpauses the clock.
	/// StartGame arrives 3.5 s after the start.
	/// </summary>
	private IEnumerator countdown()
	{
		yield return new WaitForSeconds(0.5f);

		if(activeBuzz == BuzzType.None)
		{		
			if(Lantalin.gameMode == GameMode.PrinterJam )
			{
				tweenText("DESTROY PRINTERS");
			}
			else
			{					
				tweenText("SMASH THE OFFICE");
			}
		}
		
		
		yield return new WaitForSeconds(1.0f);

		if(Lantalin.gameMode == GameMode.Endless)
		{
			tweenText("NO TIME LIMIT");
		}
		else if (Lantalin.gameMode == GameMode.Pointless)
		{
			tweenText(" JUST RELAX");
		}
		else
		{
			tweenText("MAKE HIGHSCORE");
		}
		
		
		yield return new WaitForSeconds(1.0f);
		
		tweenText("GET READY");

		yield return new WaitForSeconds(1.0f);
		
		Lantalin.dispatchEvent( new PEventObject( PEvent.StartGame ));		

	}
	
	
	
	private void tweenText(string _text)
	{
		// Each call makes a new centred gold string and keeps no reference to it, so only the
		// tween call acts on it afterwards.
		T2DString txt = T2DString.createString( _text, Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		txt.tweenAnnouncementAndRemoval(Vector3.zero);		
	}
	
	
	
	
	
}
