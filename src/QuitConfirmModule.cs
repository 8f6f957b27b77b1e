/*
 * Shows a two-button quit confirmation when it is entered and removes it when it is left.
 * EnterQuitConfirmation starts two coroutines, and each waits a quarter second before adding a
 * button component to this object, placing it left or right of centre and tweening it in.
 * ExitQuitConfirmation stops those coroutines and destroys both buttons. The button fields also
 * record what is shown: a coroutine builds its button only while the field is null, so repeated
 * entries do not stack duplicates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Quit-confirm module. Show Quit and Resume -Buttons.
/// </summary>
public class QuitConfirmModule : AbstractModule
{
    private T2DStateButton resumeButton;
    private T2DDelegateButton quitButton;

    public QuitConfirmModule()
    { }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EnterQuitConfirmation:
                // Cancels any show delays still pending from an earlier entry before new ones
                // start.
                StopAllCoroutines();
                StartCoroutine(showResumeButton());
                StartCoroutine(showQuitButton());
                    break;
            case PEvent.ExitQuitConfirmation:
                // Stopping first keeps a delayed show coroutine from creating a button again after
                // it is destroyed here.
                StopAllCoroutines();
                T2D.safeDestroy<T2DStateButton>(ref resumeButton);
                T2D.safeDestroy<T2DDelegateButton>(ref quitButton);
                    break;
            case PEvent.Resume:
		            break;
        }
    }
    
    private IEnumerator showResumeButton()
    {
            if(resumeButton == null) {
            yield return new WaitForSeconds(0.25f);
            resumeButton = gameObject.AddComponent<T2DStateButton>();
            resumeButton.setStateTo(LantalinState.Menu);
            resumeButton.setEntity(T2DSpriteFrames.getFrame((int)TKAmmoType.ButtonMenu));
            resumeButton.setPosition(new Vector3(-125, 0, 0));
            resumeButton.tweenIn();        
        }
    }
    
    private IEnumerator showQuitButton()
    {
        if(quitButton == null) {
            yield return new WaitForSeconds(0.25f);
            quitButton = gameObject.AddComponent<T2DDelegateButton>();
            quitButton.setAction( () => { Application.Quit(); });
            quitButton.setEntity(T2DSpriteFrames.getFrame((int)TKAmmoType.ButtonExit));
            quitButton.setPosition(new Vector3(125, 0, 0));
            quitButton.tweenIn();
        }
    }
}
