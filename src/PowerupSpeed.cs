/*
 * Runs the double-speed powerup through a static instance set in Awake. Each pickup sets
 * isEnabled, shows effect text and sets the timer to DOUBLE_SPEED_LENGTH plus the saved UiCoffee
 * value. The timer is paused and resumed with PowerupFreeze's events. The boost ends when the
 * timer fires or the game ends or exits, which raises BonusSpeedEnded and dispatches
 * DoubleSpeedEnded.
 */
using UnityEngine;

public class PowerupSpeed : MonoBehaviour{
	
	public static event System.Action BonusSpeedStarted;
	public static event System.Action BonusSpeedEnded;
	
	public const int DOUBLE_SPEED_LENGTH = 5;
	
	static private PowerupSpeed instance = null;
	
	private Renderer m_renderer;
	private Timer bonusSpeedTimer;
    /// <summary>
    /// The flag is static, so it is shared across instances, while the timer belongs to the
    /// instance.
    /// </summary>
    static private bool isEnabled;
	
	public void Awake(){
		instance = this;
		
		GameModule.gameEnded += onGameEnded;
        GameModule.exitGame += onGameEnded;
        
        PowerupFreeze.FreezeTimeStarted += onTimeStop;
        PowerupFreeze.FreezeTimeEnded += onTimeResume;
    }

	public static void StartPowerUp(){
		instance.runPowerUp();
	}
	
	private void runPowerUp(){
        isEnabled = true;
        
        Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "DOUBLE SPEED", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));
		
		// The start events are raised only when there is no timer; a pickup during a boost reuses
		// the running timer and restarts it.
		if(bonusSpeedTimer == null){
            if (BonusSpeedStarted != null) { BonusSpeedStarted(); }
            Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSpeedStarted));
            bonusSpeedTimer = Timer.create();
		}
		else{
			bonusSpeedTimer.resetClear();
		}
		// Example: UiCoffee saved as 3 gives 8 seconds, and a second pickup part way through
		// restarts the full 8.
		bonusSpeedTimer.setTimer(DOUBLE_SPEED_LENGTH + SaveManager.loadValueInt ("UiCoffee"), endBonusSpeed, false);
		
	}
	
	private void onTimeStop(){
		// isEnabled is set only while a boost has a timer, so the pause is skipped otherwise.
		if(isEnabled){
			bonusSpeedTimer.pause();
		}
	}
	
	private void onTimeResume(){
		if(isEnabled){
			bonusSpeedTimer.resume();
		}
	}
    
    private void onGameEnded(){
        // The isEnabled check lets a game end or exit with no boost running pass without raising
        // BonusSpeedEnded.
        if(isEnabled){
            endBonusSpeed();
        }
    }
	
	private void endBonusSpeed(){
        isEnabled = false;
        if (BonusSpeedEnded != null) {
            BonusSpeedEnded();
        }

        Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSpeedEnded));
        
		// A destroyed timer reads as null, so a later pickup makes a new one and raises the start
		// event again.
		if(bonusSpeedTimer != null){
			bonusSpeedTimer.destroy();
		}
	}

	private void OnDestroy() {
		PowerupFreeze.FreezeTimeStarted -= onTimeStop;
		PowerupFreeze.FreezeTimeEnded -= onTimeResume;
		
		GameModule.gameEnded -= onGameEnded;
        GameModule.exitGame -= onGameEnded;
	}
}
