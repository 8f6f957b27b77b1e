/*
 * Runs the freeze powerup through a static instance set in Awake, which StartPowerUp forwards to.
 * Each run starts a timer for FREEZE_TIME_DURATION plus the saved UiFreeze value, raises
 * FreezeTimeStarted, and dispatches the sleep-start and effect-text events. When the timer fires,
 * or the game ends during a freeze, endFreezeTime destroys the timer, raises FreezeTimeEnded and
 * dispatches the sleep-end event. InitPlane creates the shared freeze plane the first time it is
 * called.
 */
using UnityEngine;

public class PowerupFreeze : MonoBehaviour{
    
    public const float FREEZE_TIME_DURATION = 3.0f;

    static private PowerupFreeze instance;
    static private GameObject freezePlane;
    
    public static event System.Action FreezeTimeStarted;
    public static event System.Action FreezeTimeEnded;
    
    private Timer bonustimeTimer;
    private bool isEnabled;
    
    public static void InitPlane() { 
        if (freezePlane == null) { 
            freezePlane = (GameObject)Instantiate((GameObject)Resources.Load("PowerUps/FreezePlane"));
        }
    }

    private void Awake(){
        instance = this;
        
        GameModule.gameEnded += onGameEnded;
    }
    
    private void runPowerUp(){
        // Example: with UiFreeze saved as 2 the freeze lasts 5 seconds, and the same sum is passed
        // to setTimer below.
        float time = FREEZE_TIME_DURATION  + SaveManager.loadValueInt ("UiFreeze");

        // A pickup during a freeze restarts the existing timer, and it raises FreezeTimeStarted
        // again.
        if(bonustimeTimer == null){
            bonustimeTimer = Timer.create();
        }
        else{
            bonustimeTimer.resetClear();
        }
        Lantalin.dispatchEvent(new FloatPEventObject(PEvent.TimerSleepStarted, time));
        bonustimeTimer.setTimer(FREEZE_TIME_DURATION + SaveManager.loadValueInt ("UiFreeze"), endFreezeTime, false);
        isEnabled = true;
        
        if (FreezeTimeStarted != null) { 
            FreezeTimeStarted(); 
        }
        
        Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "FREEZE TIME", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));  
    }

    public static void StartPowerUp(){
        instance.runPowerUp();
    }

    private void onGameEnded(){
        if(isEnabled){
            endFreezeTime();
        }
    }

    private void endFreezeTime(){
        // Clearing isEnabled first means onGameEnded will not end the same freeze a second time.
        isEnabled = false;
        if(bonustimeTimer != null){
            bonustimeTimer.destroy();
        }
        
        if (FreezeTimeEnded != null) { 
            FreezeTimeEnded(); 
        }
        Lantalin.dispatchEvent(new PEventObject(PEvent.TimerSleepEnded));
    }
    
    private void OnDestroy() {
        GameModule.gameEnded -= onGameEnded;
    }
}
