/*
 * Sequences the after-game celebration through delayed events. PrepareFanfare arms it. One second
 * after the next EnterMenu, the coin update starts if at least 5 rounds have been played;
 * otherwise the sequence goes straight to scores. The end of the coin update leads to scores, and
 * the end of scores leads 0.5 s later to a Fanfare event carrying the highest parameter collected,
 * which picks the effect. ExitMenu and ScreenDragStarted remove the effect and reset the
 * parameter.
 */
using UnityEngine;

public class FanfareModule : AbstractModule
{
    private int fanfareParameter;
    private bool prepareFanfare;
    private GameObject postiteffectobject;
    
    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EnterMenu:

                if(prepareFanfare)
                {
                    if (SaveManager.loadValueInt("RoundCount") >= 5)
                    {
                        dispatchDelayedEvent(1.0f, new PEventObject(PEvent.StartUpdatingCoins));
                    }
                    else
                    {
                        dispatchDelayedEvent(1.0f, new PEventObject(PEvent.StartUpdatingScores));
                    }
                }
                // Cleared on every menu entry, so one PrepareFanfare gives at most one sequence.
                prepareFanfare = false;
                
                break;
            case PEvent.PrepareFanfare:
                prepareFanfare = true;
                break;

            case PEvent.StopUpdatingCoins:
                // Car mode shows no coin fanfare, so scores start without the 1 s pause.
                if(Lantalin.gameMode == GameMode.Car)
                {
                    Lantalin.dispatchEvent(new PEventObject(PEvent.StartUpdatingScores));
                }
                else
                {
                    dispatchDelayedEvent(1.0f, new PEventObject(PEvent.StartUpdatingScores));
                }
                break;
            
            case PEvent.StopUpdatingScores:
                dispatchDelayedEvent(0.5f, new IntPEventObject(PEvent.Fanfare, fanfareParameter));
                break;

            case PEvent.Fanfare:
                IntPEventObject e = (IntPEventObject)thisEvent;
                // A value of 3 rains coins and 5 shows the PostIt effect; any other value shows
                // nothing.
                switch (e.m_int)
                {
                    case 3:
                        postiteffectobject = T3D.instantiate("CoinRain");
                        break;
                    case 5:
                        postiteffectobject = T3D.instantiate("PostIt");
                        break;
                }

                break;
               
            case PEvent.FanfareParameter:
                IntPEventObject parameterEvent = (IntPEventObject)thisEvent;
                // Only the highest value sent since the last reset is kept, e.g. 3 then 5 then 3
                // leaves 5.
                if (parameterEvent.m_int > fanfareParameter)
                {
                    fanfareParameter = parameterEvent.m_int;
                }
                break;
                
            case PEvent.ExitMenu:
            case PEvent.ScreenDragStarted:

                if (postiteffectobject != null)
                {
                    Destroy(postiteffectobject);
                }
                
                StopAllCoroutines();
                
                fanfareParameter = 0;
                break;
        }
    }
}
