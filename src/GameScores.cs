/*
 * Static scoring hub that listens to prop destruction, frenzy, double-points and room events and
 * combines their factors into scoreMultiplier. It turns scores into AddScore events and floating
 * score text. InitScoreListener must be called first; each gameStarting then resets the
 * subscriptions for the current game mode. Normal mode gets all listeners, other modes get the
 * prop and frenzy listeners, and Pointless mode gets neither. Combo and special bonuses use the
 * same multiplier but skip the Endless reduction.
 */
using UnityEngine;

public static class GameScores
{
	/// <summary>
	/// Score text sizes, picked by the display methods at score tiers of 600, 2000, 10000 and
	/// 30000.
	/// </summary>
	private const float SCORE_FONT_SIZE1 = 0.6f;
	private const float SCORE_FONT_SIZE2 = 0.7f;
	private const float SCORE_FONT_SIZE3 = 0.8f;
	private const float SCORE_FONT_SIZE4 = 0.9f;
	private const float SCORE_FONT_SIZE5 = 1.0f;

	/// <summary>
	/// Product of the three factors below; it is recomputed only in Normal mode and is used by
	/// every score path.
	/// </summary>
	private static float scoreMultiplier = 1.0f;
	private static float frenzyMultiplier = 1.0f;
	private static float powerupMultiplier = 1.0f;
	private static float roomMultiplier = 1.0f;
	
	public static void InitScoreListener()
	{
		// Only hooks game start; every other listener is attached per game by onEnterGame.
		GameModule.gameStarting += onEnterGame;
	}
	
	static void linkScoreListeners()
	{
		BaseProp.PropDestroyed += OnPropDestroyed;
		Frenzy.FrenzyStarted += OnFrenzyEnter;
		Frenzy.FrenzyEnded += OnFrenzyEnded;
	}
	
	public static void unlinkScoreListener()
	{
		BaseProp.PropDestroyed -= OnPropDestroyed;
		Frenzy.FrenzyStarted -= OnFrenzyEnter;
		Frenzy.FrenzyEnded -= OnFrenzyEnded;
	}
	
	private static void onEnterGame()
	{
		// Unsubscribing first keeps handlers from stacking up across repeated game starts, since
		// removing a handler that is not attached has no effect.
		CollectableDoublePoints.DoublePointsStarted -= onDoublePointsStarted;
		CollectableDoublePoints.DoublePointsEnded -= onDoublePointsEnded;
		GameModule.gameEnded -= removeRoomMultiplier;
		Room.roomEnteredEvent -= onNextRoom;
		
		if (Lantalin.gameMode == GameMode.Normal)
		{
			CollectableDoublePoints.DoublePointsStarted += onDoublePointsStarted;
			CollectableDoublePoints.DoublePointsEnded += onDoublePointsEnded;
			GameModule.gameEnded += removeRoomMultiplier;
			Room.roomEnteredEvent += onNextRoom;
		}
		
		// Same reset for the prop and frenzy listeners before they are re-added.
		unlinkScoreListener();
		
		if (Lantalin.gameMode != GameMode.Pointless) 
		{
			linkScoreListeners();
		}
	}	
	
	private static void OnPropDestroyed(BaseProp _prop)
	{
		// Props without a PropValue component give no score.
		var pv = _prop.GetComponent<PropValue>();
		if (pv != null)
		{
			AddScore(pv.getValue(), pv.gameObject.transform.position);
		}
	}
	
	private static void removeRoomMultiplier()
	{
		roomMultiplier = 1.0f;
		updateScoreMultiplier();
	}	
	
	private static void onNextRoom(int room)
	{
		if (room > 1)
		{
			// Room 2 gives 0.9 + 0.2 = 1.1 and room 5 gives 1.4. Room 1 or lower leaves the
			// previous value, which removeRoomMultiplier resets to 1 at game end.
			roomMultiplier = 0.9f + room / 10f;
			updateScoreMultiplier();
		}
	}
	
	private static void onDoublePointsStarted()
	{
		powerupMultiplier = 2f;
		updateScoreMultiplier();
	}
	private static void onDoublePointsEnded()
	{
		powerupMultiplier = 1f;
		updateScoreMultiplier();
	}
	private static void OnFrenzyEnter()
	{
		// The frenzy count is used directly as a factor, so a count of 3 triples scores.
		frenzyMultiplier = Frenzy.getCurrentFrenzyCount();
		updateScoreMultiplier();
	}
	
	/// <summary>
	/// Outside Normal mode the individual multipliers still change, but the combined value is not
	/// updated and no event is sent.
	/// </summary>
	private static void updateScoreMultiplier()
	{
		if (Lantalin.gameMode == GameMode.Normal)
		{			
			scoreMultiplier = frenzyMultiplier * powerupMultiplier * roomMultiplier;
			
			notifyScoreMultiplierChanges();
		}
	}
	
	private static void OnFrenzyEnded()
	{
		frenzyMultiplier = 1.0f;
		updateScoreMultiplier();
	}
	
	private static void AddScore(int _score, Vector3 worldPos)
	{
		// Example: a value of 250 at multiplier 1 scores 250 in Normal mode. In Endless mode it
		// becomes 2.5, and CeilToInt rounds it up to 3.
		float scoreAndMultiplier = _score * scoreMultiplier;
		
		if (Lantalin.gameMode == GameMode.Endless)
			scoreAndMultiplier *= 0.01f;
		
		int scoreGainedAndMultiplied = Mathf.CeilToInt( scoreAndMultiplier );
		
		Lantalin.dispatchEvent( new ScorePEventObject( PEvent.AddScore, scoreGainedAndMultiplied, ScoreType.Normal, false, 1, false ) );
		
		FontColor fc = FontColor.Silver;
		
		// Any frenzy factor other than 1 switches the text to the Epic colour, which the display
		// methods show with the Bounce style.
		if (frenzyMultiplier != 1.0f)
			fc = FontColor.Epic;
		
		displayEffectTextForScoreAtPosition( worldPos, scoreGainedAndMultiplied, fc, "", 1 );
	}
	
	private static void notifyScoreMultiplierChanges()
	{
		Lantalin.dispatchEvent(new FloatPEventObject( PEvent.ScoreMultiplierChange, scoreMultiplier));
	}





	public static void initializeComboTracking()
	{
		//setup BlackMonitorComboMeter
		var meter = (GameObject)GameObject.Instantiate(Resources.Load("Meters/BlackMonitorCombo"));
		// Two meter objects are created per call, one for black monitors and one for copiers, each
		// with its own bonus callback.
		var meterComp = meter.GetComponent<ComboPropDestruction>();
		meterComp.setCombo(PropType.BlackMonitor, 3, megaComboComplete);
		
		//setup CopierComboMeter
		var epicmeter = (GameObject)GameObject.Instantiate(Resources.Load("Meters/EpicComboTracker"));
		var epicmeterComp = epicmeter.GetComponent<ComboPropDestruction>();
		epicmeterComp.setCombo(PropType.Copier, 3, epicComboComplete);
	}
	
	static void megaComboComplete()
	{
		// A fixed base of 4000, scaled by the current multiplier and rounded up; unlike AddScore,
		// it is not reduced in Endless mode.
		int scoreGainedAndMultiplied = Mathf.CeilToInt( 4000f * scoreMultiplier);
		FontColor fc = FontColor.Gold;
		displayEffectTextForScore( scoreGainedAndMultiplied, fc, "MEGA COMBO\n", 2 );			
		
		Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, scoreGainedAndMultiplied, ScoreType.MegaCombo));
	}
	
	static void epicComboComplete()
	{
		int scoreGainedAndMultiplied = Mathf.CeilToInt( 10000f * scoreMultiplier);
		displayEffectTextForScore( scoreGainedAndMultiplied, FontColor.Epic, "EPIC COMBO\n", 2 );			
		Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, scoreGainedAndMultiplied, ScoreType.EpicCombo));
	}
	
	/// <summary>
	/// The message becomes a header line above the score, in gold text.
	/// </summary>
	public static void specialScoreBonus(int _value, string message)
	{
		int scoreGainedAndMultiplied = Mathf.CeilToInt( _value * scoreMultiplier);
		displayEffectTextForScore( scoreGainedAndMultiplied, FontColor.Gold, message + "\n", 2 );			
		Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, scoreGainedAndMultiplied, ScoreType.MegaCombo));
	}

	
	
	
	/**sets the average size of the text, but checks the change amount to determine the actual size*/
	private static void displayEffectTextForScoreAtPosition( Vector3 position, int _scoreGainedAndMultiplied, FontColor _fontColor = FontColor.Green, string _scoreHeaderText = "", int _effectTextPriority = 1 )
	{		
		string textToDisplay = string.Empty;
		
		// Example: 2500 picks 0.8, and the 0.2 reduction gives 0.6 for this world-positioned text.
		float fontsize = SCORE_FONT_SIZE1;
		if ( _scoreGainedAndMultiplied >= 30000 )
			fontsize = SCORE_FONT_SIZE5;
		else if ( _scoreGainedAndMultiplied >= 10000 )
			fontsize = SCORE_FONT_SIZE4;
		else if ( _scoreGainedAndMultiplied >= 2000 )
			fontsize = SCORE_FONT_SIZE3;
		else if ( _scoreGainedAndMultiplied >= 600 )
			fontsize = SCORE_FONT_SIZE2;
		
		fontsize -= 0.2f;
		
		string s = _scoreGainedAndMultiplied.ToString();
		
		// Negative scores are shown without their minus sign, so -50 shows as 50.
		if ( _scoreGainedAndMultiplied < 0 )
			s = s.Substring(1 );
		
		textToDisplay = _scoreHeaderText + s;
		
		if ( _fontColor == FontColor.Epic )
		{
			// The Epic colour gets the Bounce style; every other colour gets the Default style.
			Lantalin.dispatchEvent(new ScoreTextPEventObject( position, PEvent.ScoreText, textToDisplay, _fontColor, fontsize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, _effectTextPriority));
		}
		else
		{
			Lantalin.dispatchEvent(new ScoreTextPEventObject( position, PEvent.ScoreText, textToDisplay, _fontColor, fontsize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Default, _effectTextPriority));
		}
	}
		
	/**sets the average size of the text, but checks the change amount to determine the actual size*/
	private static void displayEffectTextForScore( int _scoreGainedAndMultiplied, FontColor _fontColor = FontColor.Green, string _scoreHeaderText = "", int _effectTextPriority = 1 )
	{		
		string textToDisplay = string.Empty;
		
		// Same tiers as the positioned version but without the 0.2 reduction, so 2500 shows at
		// 0.8.
		float fontsize = SCORE_FONT_SIZE1;
		if ( _scoreGainedAndMultiplied >= 30000 )
			fontsize = SCORE_FONT_SIZE5;
		else if ( _scoreGainedAndMultiplied >= 10000 )
			fontsize = SCORE_FONT_SIZE4;
		else if ( _scoreGainedAndMultiplied >= 2000 )
			fontsize = SCORE_FONT_SIZE3;
		else if ( _scoreGainedAndMultiplied >= 600 )
			fontsize = SCORE_FONT_SIZE2;

		
		string s = _scoreGainedAndMultiplied.ToString();
		
		if ( _scoreGainedAndMultiplied < 0 )
			s = s.Substring(1 );
		
		textToDisplay = _scoreHeaderText + s;
		
		if ( _fontColor == FontColor.Epic )
		{
			Lantalin.dispatchEvent(new EffectTextPEventObject( PEvent.EffectText, textToDisplay, _fontColor, fontsize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, _effectTextPriority));
		}
		else
		{
			Lantalin.dispatchEvent(new EffectTextPEventObject( PEvent.EffectText, textToDisplay, _fontColor, fontsize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Default, _effectTextPriority));
		}
	}
}
