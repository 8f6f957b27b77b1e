using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles ingame score multiplier display
/// </summary>
public class ScoreMultiplierModule : AbstractModule
{
    private T2DString multiplierUIText;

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
                // Multiplier is zeroed so the equality check in createMultiplier cannot skip
                // re-showing the label after a pause.
                float mp2 = multiplier;
                multiplier = 0;
                createMultiplier(mp2);
                break;
            case PEvent.ScoreMultiplierChange:
                FloatPEventObject temp2 = (FloatPEventObject)thisEvent;
                createMultiplier(temp2.m_float);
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

        // Truncates to one decimal by splitting the text on the dot, e.g. 2.37 becomes 2.3; this
        // relies on a culture whose decimal separator is a dot.
        string temp = _multiplier.ToString();
        string[] tempS = temp.Split(char.Parse("."));

        float m = _multiplier;
        if(tempS.Length > 1)
        {
            float t = float.Parse(tempS[0]) + float.Parse(tempS[1].Substring(0, 1)) * 0.1f;
            m = t;
        }

        if(multiplier == m)
        {
            return;
        }

        removeMultiplier();
        multiplier = m;

        // A 1x multiplier is stored but shows no label.
        if(m == 1)
        {
            return;
        }

        Vector3 multiplierPosition = new Vector3(0, Camera.main.orthographicSize - 60, 0);
        multiplierUIText = T2DString.createString<T2DString>(string.Format("{0:0.0}x", m), multiplierPosition, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Epic);
        multiplierUIText.slamInScreenSmall();
    }

    private void removeMultiplier()
    {
        T2D.safeDestroy<T2DString>(ref multiplierUIText);
    }
}
