/*
 * Shows the current score multiplier as a label near the top of the screen, cut to one decimal,
 * and shows nothing at 1x or in endless mode. ScoreMultiplierChange events feed createMultiplier,
 * which skips the redraw when the cut value has not changed. Pause and exit fade the label out and
 * remove it after 0.25 seconds, and resume rebuilds it from the stored value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles ingame score multiplier display
/// </summary>
public class ScoreMultiplierModule : AbstractModule
{
    private T2DString multiplierUIText;

    /// <summary>
    /// Last cut value shown or hidden; createMultiplier compares against it to skip redraws that
    /// change nothing.
    /// </summary>
    private float multiplier = 1;

    public ScoreMultiplierModule()
    {
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event) {
            case PEvent.ExitGame:
                StopAllCoroutines();
                StartCoroutine(exitIngame());    // Removes score UI text object
                break;
            case PEvent.EnterGame:
                multiplier = 1;
                break;
            case PEvent.Pause:
                StopAllCoroutines();
                StartCoroutine(exitIngame());
                break;
            case PEvent.Resume:
                // The label removal pending from the pause must not remove the label shown now.
                StopAllCoroutines();
                float shownMultiplier = multiplier;
                // Zeroing the stored value defeats the unchanged check, so the label is created
                // again.
                multiplier = 0;
                createMultiplier(shownMultiplier);
                break;
            case PEvent.ScoreMultiplierChange:
                FloatPEventObject multiplierEvent = (FloatPEventObject)thisEvent;
                createMultiplier(multiplierEvent.m_float);
                break;
        }
    }

    private IEnumerator exitIngame()
    {
        if (multiplierUIText != null) 
        {
            multiplierUIText.fadeOut (0);
        }
        
        yield return new WaitForSeconds (0.25f);
        removeMultiplier ();
    }

    private void createMultiplier(float _multiplier)
    {
        if(Lantalin.gameMode == GameMode.Endless)
        {
            return;
        }

        // Cuts to one decimal by splitting the text at the dot: 2.37 becomes 2 + 3 * 0.1 = 2.3,
        // and a whole value such as 3 has no dot and stays as it is.
        string[] parts = _multiplier.ToString().Split(char.Parse("."));

        float truncated = _multiplier;
        if(parts.Length > 1)
        {
            truncated = float.Parse(parts[0]) + float.Parse(parts[1].Substring(0, 1)) * 0.1f;
        }

        if(multiplier == truncated)
        {
            return;
        }

        removeMultiplier();
        multiplier = truncated;

        // At 1x the old label is gone and no new one is shown.
        if(truncated == 1)
        {
            return;
        }

        Vector3 multiplierPosition = new Vector3(0, Camera.main.orthographicSize - 60, 0);
        multiplierUIText = T2DString.createString<T2DString>(string.Format("{0:0.0}x", truncated), multiplierPosition, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Epic);
        multiplierUIText.slamInScreenSmall();
    }

    private void removeMultiplier()
    {
        T2D.safeDestroy<T2DString>(ref multiplierUIText);
    }
}
