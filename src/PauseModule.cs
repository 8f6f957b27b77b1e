/*
 * Drives the in-game pause overlay: a pause button during play, and resume, restart, quit and
 * audio buttons while paused. handleEvent switches between these sets on game events, the escape
 * key in Update dispatches the same pause and resume events a tap would, and the show coroutines
 * build each button after a short delay. The buzz and match flags, set by their own events, drop
 * the restart button and pull resume and quit closer together. The saved mute flag is applied at
 * start and rewritten on every audio toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseModule : AbstractModule
{
    private T2DToggleButton pauseButton;
    private T2DEventButton resumeButton;
    private T2DStateButton restartButton;

    private T2DStateButton quitButton;
    private T2DToggleButton audioButton;

    /// <summary>
    /// When either this or gcMatchActivated is true the restart button is skipped and the remaining
    /// buttons close ranks.
    /// </summary>
    private bool buzzActivated;
    private bool gcMatchActivated;
    
    public void Start()
    {
        if( SaveManager.loadValueBool("AudioMute") )
        {
            AudioController.SetGlobalVolume(0);
        }
        else
        {
            AudioController.SetGlobalVolume(1);
        }
    }

    /// <summary>
    /// Escape means pause while only the pause button is shown, and resume whenever the resume
    /// button exists; with neither present it does nothing.
    /// </summary>
    private void Update()
    {
        if( Input.GetKeyDown(KeyCode.Escape) )
        {
            if( pauseButton != null && resumeButton == null )
            {
                Lantalin.dispatchEvent(new PEventObject(PEvent.Pause));
            }
            else if( resumeButton != null )
            {
                Lantalin.dispatchEvent(new PEventObject(PEvent.Resume));
            }
        }
    }

    public override void handleEvent(PEventObject thisEvent)
    {
#region PauseHandling

        switch( thisEvent.m_event )
        {
            // Every path that destroys the pause button first removes its tapped handler from the
            // app suspension event, so no handler outlives its button.
            case PEvent.ExitGame:
                StopAllCoroutines();

                if( pauseButton != null )
                {
                    AppSuspension.suspendingAppEvent -= pauseButton.tapped;
                }

                T2D.safeDestroy(ref pauseButton);
                T2D.safeDestroy(ref resumeButton);
                T2D.safeDestroy(ref restartButton);
                T2D.safeDestroy(ref quitButton);
                T2D.safeDestroy(ref audioButton);
                break;

            case PEvent.Pause:
                // StopAllCoroutines cancels show coroutines still in their 0.25 s delay, so a
                // quick Resume after Pause can't leave buttons appearing late.
                StopAllCoroutines();

                if( pauseButton != null )
                {
                    AppSuspension.suspendingAppEvent -= pauseButton.tapped;
                }

                T2D.safeDestroy(ref pauseButton);

                StartCoroutine(showResumeButton());
                StartCoroutine(showRestartButton());
                StartCoroutine(showQuitButton());
                StartCoroutine(showAudioButton());
                break;

            case PEvent.ActivateBuzz:
                buzzActivated = true;
                break;

            case PEvent.DeActivateBuzz:
                buzzActivated = false;
                break;

            case PEvent.ActivateGameCenterMatch:
                gcMatchActivated = true;
                break;

            case PEvent.DeActivateGameCenterMatch:
                gcMatchActivated = false;
                break;

            // Only the pause button is removed on game over; the overlay buttons are left as they
            // are.
            case PEvent.GameOver:
                StopAllCoroutines();

                if( pauseButton != null )
                {
                    AppSuspension.suspendingAppEvent -= pauseButton.tapped;
                }

                T2D.safeDestroy(ref pauseButton);
                break;

            case PEvent.Resume:
                StopAllCoroutines();

                showPauseButton();
                T2D.safeDestroy(ref resumeButton);
                T2D.safeDestroy(ref restartButton);
                T2D.safeDestroy(ref quitButton);
                T2D.safeDestroy(ref audioButton);
                break;

            case PEvent.StartGame:
                StopAllCoroutines();

                showPauseButton();
                break;
            // Persisting the flag lets Start and showAudioButton restore the same mute state on
            // the next run.
            case PEvent.ToggleAudioOff:
                SaveManager.saveValue("AudioMute", true);
                AudioController.SetGlobalVolume(0);
                break;

            case PEvent.ToggleAudioOn:
                SaveManager.saveValue("AudioMute", false);
                AudioController.SetGlobalVolume(1);
                break;
        }

        #endregion
    }

    private IEnumerator showResumeButton()
    {
        // The null check comes before the delay, so a button already on screen is never
        // duplicated; checks against a button still being built rely on StopAllCoroutines in
        // handleEvent.
        if( resumeButton == null )
        {
            yield return new WaitForSeconds(0.25f);
            
            resumeButton = gameObject.AddComponent<T2DEventButton>();
            resumeButton.setEvent(new PEventObject(PEvent.Resume));
            resumeButton.setEntity(T2DSpriteFrames.getFrame((int)SpriteIndexes.Play));
            
            // With three buttons resume sits 125 units left of centre; without restart it moves to
            // 63 so the pair stays balanced around the centre.
            if( !buzzActivated && !gcMatchActivated )
            {
                resumeButton.setPosition(new Vector3(-125, 0, 0));
            }
            else
            {
                resumeButton.setPosition(new Vector3(-63, 0, 0));
            }

            resumeButton.tweenIn();
        }
    }

    private IEnumerator showRestartButton()
    {
        // Restart is offered only in normal play, not while buzz or a match is active.
        if( restartButton == null && !buzzActivated && !gcMatchActivated )
        {
            yield return new WaitForSeconds(0.25f);
            restartButton = gameObject.AddComponent<T2DStateButton>();
            restartButton.setStateTo(LantalinState.Game);
            restartButton.setEntity(T2DSpriteFrames.getFrame((int)SpriteIndexes.Reload));
            restartButton.setPosition(new Vector3(0, 0, 0));
            restartButton.tweenIn();
        }
    }

    private IEnumerator showQuitButton()
    {
        if( quitButton == null )
        {
            yield return new WaitForSeconds(0.25f);
            quitButton = gameObject.AddComponent<T2DStateButton>();
            quitButton.setStateTo(LantalinState.Menu);
            quitButton.setEntity(T2DSpriteFrames.getFrame((int)SpriteIndexes.Quit));

            if( !buzzActivated && !gcMatchActivated )
            {
                quitButton.setPosition(new Vector3(125, 0, 0));
            }
            else
            {
                quitButton.setPosition(new Vector3(63, 0, 0));
            }

            quitButton.tweenIn();
        }
    }

    private IEnumerator showAudioButton()
    {
        if( audioButton == null )
        {
            yield return new WaitForSeconds(0.25f);
            audioButton = gameObject.AddComponent<T2DToggleButton>();
            // The first event is sent for one toggle state and the second for the other, muting
            // and unmuting through handleEvent.
            audioButton.setEvents(new PEventObject(PEvent.ToggleAudioOff), new PEventObject(PEvent.ToggleAudioOn));
            audioButton.setEntity(T2DSpriteFrames.getFrame((int)SpriteIndexes.SoundOhne), 
                                  T2DSpriteFrames.getFrame((int)SpriteIndexes.SoundMit));
            audioButton.setPosition(new Vector3(0, -200, 0));

            // A saved mute starts the toggle in its false state, so the button matches the current
            // volume.
            if( SaveManager.loadValueBool("AudioMute") )
            {
                audioButton.setToggle(false);
            }

            audioButton.tweenIn();
        }
    }

    private void showPauseButton()
    {
        if( pauseButton == null )
        {
            pauseButton = gameObject.AddComponent<T2DToggleButton>();
            pauseButton.setEvents(new PEventObject(PEvent.Pause), new PEventObject(PEvent.Resume));
            pauseButton.setEntity(T2DSpriteFrames.getFrame((int)SpriteIndexes.Pause), 
                                  T2DSpriteFrames.getFrame((int)SpriteIndexes.Pause));
            // Places the button 50 units in from the top-right corner, converting half the screen
            // width into world units.
            pauseButton.setPosition( new Vector3(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor - 50, 
                                                 Camera.main.orthographicSize - 50, 0));                            
            pauseButton.tweenIn();
            pauseButton.setWideTouchArea(5.0f);
            // Hooking tapped to app suspension makes a suspended app act as if the button were
            // pressed.
            AppSuspension.suspendingAppEvent += pauseButton.tapped;
        }
    }

    /// <summary>
    /// Hides the pause button for the given number of seconds, then restores it through
    /// showPauseButton.
    /// </summary>
    private IEnumerator temporaryDisablePause(float _pauseTime)
    {
        AppSuspension.suspendingAppEvent -= pauseButton.tapped;
        T2D.safeDestroy(ref pauseButton);
        yield return new WaitForSeconds(_pauseTime);
        showPauseButton();
    }
}
