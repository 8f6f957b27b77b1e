/*
 * Answers a screenshot trigger at most once per menu visit. The first ScreenShotTrigger after
 * EnterMenu dispatches PreScreenShotEffects, waits 0.3 seconds and then dispatches
 * ScreenShotSaved, and later triggers are ignored until the next EnterMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles screenshot triggers, taking a screenshot at most once per menu visit
/// </summary>
public class ScreenshotModule : AbstractModule
{
    /// <summary>
    /// Only EnterMenu resets this flag; ExitMenu leaves it as it is.
    /// </summary>
    private bool screenshotAlreadyTakenThisMenuVisit = false;

    public ScreenshotModule()
    { }

    public override void handleEvent(PEventObject _eventObject)
    {
        switch (_eventObject.m_event) {
        case PEvent.EnterMenu:
                screenshotAlreadyTakenThisMenuVisit = false;
                break;
            case PEvent.ExitMenu:
                break;
            case PEvent.ScreenShotTrigger:
                if (screenshotAlreadyTakenThisMenuVisit) {
                    break;
                }
                screenshotAlreadyTakenThisMenuVisit = true;
                StartCoroutine(takeScreenShot());
                break;
        }
    }

    private IEnumerator takeScreenShot()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.PreScreenShotEffects));
        // WaitForSeconds counts scaled time, so this gap lasts longer while the time scale is
        // lowered.
        yield return new WaitForSeconds(0.3f);

        Lantalin.dispatchEvent(new PEventObject(PEvent.ScreenShotSaved));
    }
}
