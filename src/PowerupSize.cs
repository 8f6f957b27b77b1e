using UnityEngine;

public class PowerupSize : MonoBehaviour{
	
	public static event System.Action BonusSizeStarted;
	public static event System.Action BonusSizeEnded;
	
	/// <summary>
	/// This is the base length in seconds. The saved "UiSuperSize" value is added to it.
	/// </summary>
	public const int DOUBLE_SIZE_LENGTH = 5;
	
	static private PowerupSize instance = null;
	
	private Timer bonusSizeTimer;
    /// <summary>
    /// The flag is static, so it outlives this instance. The timer field does not.
    /// </summary>
    static private bool isEnabled; 

	public void Awake(){
		instance = this;
		
		GameModule.gameEnded += onGameEnded;
        GameModule.exitGame += onGameEnded;
        
        PowerupFreeze.FreezeTimeStarted += onTimeStop;
        PowerupFreeze.FreezeTimeEnded += onTimeResume;
    }
	
	
	private void runPowerUp(){
        isEnabled = true;
        
        Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "DOUBLE SIZE", FontColor.Gold, 1f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));
        
		// Only a pickup with no boost running raises the start events. One during the boost just
		// restarts the same timer.
		if(bonusSizeTimer == null){
			if (BonusSizeStarted != null) { BonusSizeStarted(); }
            Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSizeStarted));
            bonusSizeTimer = Timer.create();
		}
		else{
			bonusSizeTimer.resetClear();
		}
		// With a base of 5 and a saved bonus of 2, the boost lasts 7 seconds.
		bonusSizeTimer.setTimer(DOUBLE_SIZE_LENGTH + SaveManager.loadValueInt ("UiSuperSize"), endBonusSize, false);
		
	}
	
	public static void StartPowerUp(){
		instance.runPowerUp();
	}
	
	private void onTimeStop(){
		// The size timer stops during freeze time and continues from where it was when the freeze
		// ends.
		if(isEnabled){
			bonusSizeTimer.pause();
		}
	}
	
	private void onTimeResume(){
		if(isEnabled){
			bonusSizeTimer.resume();
		}
	}
    
    private void onGameEnded(){
        if(isEnabled){
            endBonusSize();
        }
    }
	
	private void endBonusSize(){
        // The timer is destroyed, and a destroyed timer reads as null, so the next pickup makes a
        // new one and raises the start event again.
        isEnabled = false;
        if (BonusSizeEnded != null) { 
            BonusSizeEnded();
        }
        
		if(bonusSizeTimer != null){
			bonusSizeTimer.destroy();
		}
        Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSizeEnded));
    }
	
	private void OnDestroy() {
		// This clears the static instance. Any later call to StartPowerUp will then fail until
		// another instance wakes.
		instance = null;
		PowerupFreeze.FreezeTimeStarted -= onTimeStop;
		PowerupFreeze.FreezeTimeEnded -= onTimeResume;
		
		GameModule.gameEnded -= onGameEnded;
        GameModule.exitGame -= onGameEnded;
	}
}
