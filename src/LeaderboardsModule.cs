/*
 * Shows the saved best score, or the best car time, as a text label on the menu, and replays it
 * with a slam-in animation and a stamp sprite after a new high score. handleEvent drives all of
 * it. NewHighScore raises the hiscore flag and Fanfare consumes it to run updateHighscore.
 * EnterMenu and CloseRewardLottery fade in the cached string after half a second, while ExitMenu
 * and OpenCoinGuyAdvert cancel coroutines and remove the label. lastShownHighscore is captured on
 * Start and on EnterGame, before a round can change the saved value, so only updateHighscore
 * refreshes it. ScreenSwitched also adds one corner button, which is destroyed when a screen drag
 * starts.
 */
using UnityEngine;
using System.Collections; 

public class LeaderboardsModule : AbstractModule
{
    private T2DString highscoreText;
    private T2DSprite highscoreStamp;
    private bool prepareFanfare = false;
    private bool hiscore = false;
    private T2DEventButton gameCenterButton;
    /// <summary>
    /// Holds the text shown on the menu. It is deliberately not rebuilt on menu entry, so the old
    /// best stays visible until the fanfare updates it.
    /// </summary>
    private string lastShownHighscore = "0";

    public LeaderboardsModule() : base()
    {

    }

    public void Start()
    {
        lastShownHighscore = buildHiScoreString();
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EnterMenu:
            case PEvent.CloseRewardLottery:
                // No label appears until at least one round has been counted in the save data.
                if (SaveManager.loadValueInt("RoundCount") >= 1)
                {
                    if (prepareFanfare)
                    {
                        StartCoroutine(fadeInHighscore());
                    }
                    else
                    {
                        StartCoroutine(fadeInHighscore());
                    }
                }

                // Cleared on every menu entry, so a PrepareFanfare only affects the next entry.
                prepareFanfare = false;

                break;
            case PEvent.PrepareFanfare:
                prepareFanfare = true;

                break;
            case PEvent.EnterGame:
                lastShownHighscore = buildHiScoreString();
                break;
            case PEvent.Fanfare:
                if (hiscore)
                {
                    StartCoroutine(updateHighscore());
                    hiscore = false;
                }

                break;
            case PEvent.ExitMenu:
            case PEvent.OpenCoinGuyAdvert:
                hiscore = false;
                // Stops any pending fadeInHighscore or updateHighscore before the label is
                // removed; otherwise a delayed coroutine could recreate it after leaving the menu.
                StopAllCoroutines();
                removeHighscore();
                break;
            case PEvent.LeaderboardsButtonPress:
                leaderBoardsButtonPress();

                break;
            case PEvent.ScreenDragStarted:
                T2D.safeDestroy(ref gameCenterButton);
                break;
            case PEvent.NewHighScore:
                hiscore = true;
                break;
            case PEvent.ScreenSwitched:
                // The cast expects ScreenSwitched to always arrive as an IntPEventObject. A value
                // of 1 adds the leaderboards button on the left (negative x), -1 adds the
                // achievements button on the right, and any other value adds nothing.
                var screenSwitchEvt = (IntPEventObject)thisEvent;

                if (screenSwitchEvt.m_int == 1)
                {
                    createGameCenterButton(false);
                }
                else if (screenSwitchEvt.m_int == -1)
                {
                    createGameCenterButton(true);
                }

				break;
        }
    }
    
	
    private void leaderBoardsButtonPress()
    {
        if (Debug.isDebugBuild)
        {
            return;
        }


    }
	
	private void createGameCenterButton(bool _achievementButton)
	{
        // Only one button exists at a time. A second ScreenSwitched keeps the existing button,
        // even if it is of the other kind, until ScreenDragStarted destroys it.
        if (gameCenterButton == null)
        {
            gameCenterButton = gameObject.AddComponent<T2DEventButton>();
    
            if (_achievementButton) {
                gameCenterButton.setEvent(new PEventObject(PEvent.AchievementsButtonPress));
                gameCenterButton.setEntity(T2DSpriteFrames.getFrame(46), 70, 70);
                // The y position is 50 units above the bottom edge of the orthographic camera
                // view, which is at minus orthographicSize.
                gameCenterButton.setPosition(new Vector3((Screen.width * Lantalin.screenInverseScaleFactor) * 1.5f, -Camera.main.orthographicSize + 50, 0));
            }
            else {
                gameCenterButton.setEvent(new PEventObject(PEvent.LeaderboardsButtonPress));
                gameCenterButton.setEntity(T2DSpriteFrames.getFrame(46), 70, 70);
                gameCenterButton.setPosition(new Vector3(-(Screen.width * Lantalin.screenInverseScaleFactor) * 1.5f, -Camera.main.orthographicSize + 50, 0));
            }
            
            gameCenterButton.tweenInBounceV2();
        }
	}
	
	private void createHighscore(FontColor _fontColor = FontColor.Red)
	{
        // Removing first keeps a repeated fade-in from stacking two labels.
        removeHighscore();

        highscoreText = T2DString.createString(lastShownHighscore, new Vector3(-320, -17, 0), 0.55F, FAlign.CENTER, FAlign.CENTER, _fontColor);
	}

    private string buildHiScoreString()
    {
        switch (Lantalin.gameMode)
        {
            case GameMode.Car:
                // A stored 0 means no car time has been saved, so a placeholder is shown instead
                // of a formatted time.
                if (SaveManager.loadValueFloat("hi_car") == 0)
                {
                    return "-:--:-";
                }
                else
                {
                    return CarTimerModule.buildString(SaveManager.loadValueFloat("hi_car"));
                }
            case GameMode.PrinterJam:
                return SaveManager.loadValueInt("hi_jam").ToString();
            default:
                return SaveManager.loadValueLong("HighScore").ToString();
        }
    }
	
	private void removeHighscore()
	{
        T2D.safeDestroy(ref highscoreText);

        T2D.safeDestroy(ref highscoreStamp);
	}

    private IEnumerator fadeInHighscore()
    {
        yield return new WaitForSeconds(0.5F);

        createHighscore(FontColor.Silver);
    }
    
    private IEnumerator updateHighscore()
    {
        // Expects highscoreText to exist already from an earlier createHighscore, because it is
        // faded out immediately before the 0.25 s wait.
        highscoreText.fadeOut(0);

        yield return new WaitForSeconds(0.25F);

        // Re-read here so the label picks up the newly saved best value.
        lastShownHighscore = buildHiScoreString();
        
        createHighscore(FontColor.Silver);

        highscoreText.slamInScreen();
        dispatchDelayedEvent(0.1F, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));

        yield return new WaitForSeconds(0.5F);

        // The stamp appears half a second after the text slams in. Its third argument is random
        // between -50 and -20, so it differs each time.
        highscoreStamp = T2D.createSprite(T2DSpriteFrames.getFrame(40), new Vector3(-230, 40, 0),  (-1f) * Random.Range(20f, 50f), 100);
        highscoreStamp.slamInScreen();
        dispatchDelayedEvent(0.1F, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));
    }
}
