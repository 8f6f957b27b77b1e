/*
 * Shows the in-game score counter and the post-game result, and records the last and best scores.
 * During a game, AddScore events raise the score and roll the number on screen; the counter
 * appears only after StartCountdown in normal and printer-jam modes, and additions are ignored
 * while it is absent. On ExitGame the counter fades away and processResult saves LastScore and
 * checks the best score for the mode. In menus the saved LastScore is shown again, either counted
 * up from zero by fanfareIn or faded in by resultIn. Outside car mode both then dispatch a "Coins"
 * ResultLoop message that fades the result out.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scoremodule handles the visual presentation of ingame score.
/// </summary>
public class ScoreModule : AbstractModule
{
    private T2DString gameScoreUIText;
    /// <summary>
    /// Top-left anchor for the in-game counter: 35 units in from the left screen edge (screen width
    /// converted by the inverse scale factor) and 10 below the camera top; it is valid only after
    /// Start.
    /// </summary>
    public static Vector3 SCORE_POSITION_INGAME { get; private set; }

    private Vector3 resultPosition = new Vector3(320, -17, 0);
    private float resultFontSize = 0.55f;
    private T2DString resultScoreUIText;
    private long score;

    /// <summary>
    /// Set by PrepareFanfare to skip the plain result fade-in on the next EnterMenu or
    /// CloseRewardLottery, which then clears it.
    /// </summary>
    private bool prepareFanfare;
    /// <summary>
    /// True only when GameOver arrives between EnterGame and ExitGame; quitting mid-game therefore
    /// sends no NewScore event.
    /// </summary>
    private bool lastGameFinishedProperly;

    public void Start()
    {
        ScoreModule.SCORE_POSITION_INGAME = new Vector3(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 35, Camera.main.orthographicSize - 10, 0); 
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event) {
            case PEvent.EnterGame:
                lastGameFinishedProperly = false;
                score = 0;
                if(Lantalin.gameMode == GameMode.Endless)
                {
                    // Endless mode continues from the saved total instead of zero.
                    score = SaveManager.loadValueInt("endlesScore");
                }
                break;
            case PEvent.GameOver:
                lastGameFinishedProperly = true;
                break;
            case PEvent.ExitGame:
                StopAllCoroutines();
                StartCoroutine(exitIngame()); //Removes score UI text object
                processResult(); //Saves high score if applicable
                break;
            case PEvent.EnterMenu:
            case PEvent.CloseRewardLottery:
                StopAllCoroutines();

                // Show score on nice position again
                // When it returns either coin guy module isnt on so it'll destroy it right away..
                // or coin guy module is on so showing it even for a dispatch cycle or two is okay
                if (SaveManager.loadValueInt("RoundCount") >= 1 && !prepareFanfare)
                {
                    StartCoroutine(resultIn(SaveManager.loadValueLong("LastScore")));
                }
                prepareFanfare = false;
				break;
            case PEvent.PrepareFanfare:
                prepareFanfare = true;
				break;
            case PEvent.ExitMenu:
			case PEvent.OpenCoinGuyAdvert:
                StopAllCoroutines ();
                removeResultScore ();

                break;
            case PEvent.AddScore:
                ScorePEventObject scoreEvent = (ScorePEventObject)thisEvent;
                // Score events from the tutorial are ignored.
                if(!scoreEvent.tutorial)
                {
                    addScore(scoreEvent.scoreCount);
                }
				break;
			case PEvent.StartCountdown:
                if (Lantalin.gameMode == GameMode.Normal || Lantalin.gameMode == GameMode.PrinterJam)
                {
					StopAllCoroutines ();
					StartCoroutine (createGameScore ());
				}

				break;
            case PEvent.StartUpdatingScores:
				StopAllCoroutines ();
                StartCoroutine(fanfareIn(SaveManager.loadValueLong("LastScore"))); //Shows score via fanfare, and stops when ahead, if applicable. Starts updating highscore if applicable

				break;
            case PEvent.ResultLoop:
				MessagePEventObject message = (MessagePEventObject)thisEvent;

                StopAllCoroutines();
				
				// "Score" shows the result and "Coins" fades it out; resultIn and fanfareIn
				// dispatch "Coins" themselves after a delay.
				if (message.m_message == "Score") 
				{
					StartCoroutine(resultIn(SaveManager.loadValueLong("LastScore")));
				} 
				else if (message.m_message == "Coins") 
				{
                    resultOut();
				}

				break;
        }
    }

    private void addScore(long _addition)
    {
        if(gameScoreUIText == null)
        {
            return;
        }

        if(score + _addition > long.MaxValue)
        {
            score = long.MaxValue;
        }
        else
        {
            score += _addition;
        }
			
        // Stopping the label's coroutines first keeps an earlier roll from running alongside this
        // one.
        gameScoreUIText.StopAllCoroutines();
        gameScoreUIText.rollNumber(score - _addition, score, 170, string.Empty, false, PEvent.None);
    }

    private IEnumerator exitIngame()
    {
        if (gameScoreUIText != null) 
        {
            gameScoreUIText.fadeOut (0);
        }
        
        yield return new WaitForSeconds (0.25f);
        removeGameScore ();
    }

    private void processResult()
    {
        // LastScore is saved on every exit, finished or not, and is what the menu result shows
        // later.
        SaveManager.saveValue ("LastScore", score);
        if (lastGameFinishedProperly)
        {
            string weaponName = SaveManager.loadValueString("WeaponName", false);
            Lantalin.dispatchEvent(new PostGamePEventObject(PEvent.NewScore, score, weaponName));
        }

        if (isHiscore())
        {
            Lantalin.dispatchEvent(new LongPEventObject(PEvent.NewHighScore, score));
            // A new high score always sends 5 as the fanfare parameter.
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.FanfareParameter, 5));
        }
    }

    private bool isHiscore()
    {
        // Compares against the stored best for the current mode and writes the new record itself,
        // so a second call for the same score returns false. Normal mode compares longs, printer
        // jam compares an int cast of the score, and car mode compares times where lower is
        // better.
        switch(Lantalin.gameMode)
        {
            case GameMode.Normal:
                if (score > SaveManager.loadValueLong ("HighScore"))
                {
                    SaveManager.saveValue ("HighScore", score);
                    return true;
                }

                return false;
            case GameMode.PrinterJam:
                if(score > SaveManager.loadValueInt("hi_jam"))
                {
                    SaveManager.saveValue("hi_jam", (int)score);
                    return true;
                }

                return false;
            case GameMode.Car:
                float last = SaveManager.loadValueFloat("last_time");
                float hi = SaveManager.loadValueFloat("hi_car");
                // A stored car time of 0 counts as no record yet; otherwise a stored 42.5 and a
                // last time of 40.1 save 40.1 as the new record.
                if(hi == 0)
                {
                    SaveManager.saveValue("hi_car", last);
                    return true;
                }

                if(SaveManager.loadValueFloat("hi_car") > last)
                {
                    SaveManager.saveValue("hi_car", last);
                    return true;
                }

                return false;
            default:
                return false;
        }
    }
    private IEnumerator createGameScore()
    {
        // The counter appears one second after the countdown starts.
        yield return new WaitForSeconds(1.0f);

		removeGameScore();

		string scoreText = score.ToString();
		if(Lantalin.gameMode == GameMode.Car)
		{
			// Car mode shows the saved last time, formatted by the car timer, instead of the
			// score.
			scoreText = CarTimerModule.buildString(SaveManager.loadValueFloat("last_time"));
		}

        gameScoreUIText = T2DString.createString<T2DString>(scoreText, SCORE_POSITION_INGAME, 0.75f, FAlign.LEFT, FAlign.TOP, FontColor.Silver);
        gameScoreUIText.bounceOnceFast(0);
    }

    private void removeGameScore()
    {
        T2D.safeDestroy<T2DString>(ref gameScoreUIText);
    }

    private void createResult(long _result)
    {
        removeResultScore();
        resultScoreUIText = T2DString.createString<T2DString>(_result.ToString(), resultPosition, resultFontSize, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
    }

    private void removeResultScore()
    {
        T2D.safeDestroy<T2DString>(ref resultScoreUIText);
    }

    private IEnumerator resultIn(long _result)
    {
        yield return new WaitForSeconds(0.5f);

        // An existing label is reused, so a repeated Score message only fades it in again.
        if(resultScoreUIText == null)
        {
            createResult(_result);
        }

        resultScoreUIText.fadeIn(0);

        // Before any completed round, or in car mode, the result stays; otherwise after 3 seconds
        // the Coins message fades it out.
        if(SaveManager.loadValueInt("RoundCount") < 1 || Lantalin.gameMode == GameMode.Car)
        {
            StopAllCoroutines();
        }
        else
        {
            yield return new WaitForSeconds(3f);

            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Coins"));
        }
    }

    private void resultOut()
    {
        if(resultScoreUIText != null)
        {
            resultScoreUIText.fadeOut(0);
        }
    }

    private IEnumerator fanfareIn(long _result)
    {
        //Fanfare, if not speedrun mode
        if (Lantalin.gameMode != GameMode.Car)
        {
            // Starts from "0" and slams in, with its sound 0.1 seconds later.
            resultScoreUIText = T2DString.createString<T2DString>("0", resultPosition, resultFontSize, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
            resultScoreUIText.slamInScreen();
            dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));
            yield return new WaitForSeconds(0.5f);
        }

        if (Lantalin.gameMode == GameMode.Car)
        {
            removeResultScore();
            string providedResult = CarTimerModule.buildString(SaveManager.loadValueFloat("last_time"));

            resultScoreUIText = T2DString.createString<T2DString>(providedResult, resultPosition, resultFontSize, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
            resultScoreUIText.slamInScreen();
            dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));

            // Car times are not counted up, so the update phase ends at once.
            Lantalin.dispatchEvent(new PEventObject(PEvent.StopUpdatingScores));
            StopAllCoroutines();
            yield break;
        }

        // Counts up from 0 to the result, passing one twentieth of it as the third argument (2000
        // gives 100), and dispatches StopUpdatingScores at the end.
        resultScoreUIText.rollNumber(0, _result, _result / 20, string.Empty, true, PEvent.StopUpdatingScores);

        // Same hand-over as resultIn, but the wait is 10 seconds.
        if (SaveManager.loadValueInt("RoundCount") < 1 || Lantalin.gameMode == GameMode.Car)
        {
            StopAllCoroutines();
        }
        else
        {
            yield return new WaitForSeconds(10.0f);

            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Coins"));
        }
    }
}
