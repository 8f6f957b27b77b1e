/*
 * Counts destroyed props toward a frenzy and runs the frenzy on a timer. Frenzy subscribes in
 * Awake to prop destruction, freeze and game-end events, and removes every handler in OnDestroy.
 * Each destroyed prop whose PropHealth allows buildup adds its max health. Reaching frenzyMaxValue
 * starts a frenzy, which EndFrenzy closes when its Timer runs out or the game ends. The buildup
 * ratio and the start and end of each frenzy are published through static events and Lantalin.
 * EventWhenDestroyed raises an event as its object is destroyed.
 */
using System;
using UnityEngine;

/*
 * Description: Event When Destroyed
 */
public class EventWhenDestroyed : MonoBehaviour
{
  public event Action<EventWhenDestroyed> isBeingDestroyed;
  
  public void OnDestroy()
  {
    if (this.isBeingDestroyed != null)
      this.isBeingDestroyed(this);
    // Clearing the event drops references to subscribers once it has fired.
    this.isBeingDestroyed = null;
  }
}

/// <summary>
/// Frenzy
/// Adds to the buildup until it reaches 100% 
/// then starts freenzy event which lasts 8 seconds plus the disco bonus.
/// After frenzy is ended buildup is reset
/// NOTE: ONLY TAKES MAX HEALTH FOR VALUES!
/// </summary>
public class Frenzy : MonoBehaviour{
  public static event Action<float> FrenzyBuildupChanged;
  public static event Action FrenzyStarted;
  public static event Action FrenzyEnded;

  private const float FRENZY_LENGTH = 8F;
  private int frenzyMaxValue;
  private int frenzyCurrentValue;
  private bool inFrenzy;
  private int frenzyMaxAdditionPerFrenzyNumber = 2000;
  private Timer frenzyTimer;
  /// <summary>
  /// Static, so the frenzy count survives instance changes until OnPrepareScene resets it to 1.
  /// </summary>
  private static int frenzyNumber = 1;

  public Frenzy()
  {
  }

  /// <summary>
  /// Used to track singleton.
  /// </summary>
  private static Frenzy m_instance;


  private void Awake()
  {
    PowerupFreeze.FreezeTimeStarted += this.pauseTimer;
    PowerupFreeze.FreezeTimeEnded += this.resumeTimer;
    GameModule.gameEnded += this.onGameEnd;
    GameModule.exitGame += this.onGameEnd;
    // Subscribing to its own static events gives them a subscriber while this component lives, so
    // StartFrenzy and EndFrenzy raise them without null checks.
    Frenzy.FrenzyStarted += this.OnFrenzyStarted;
    Frenzy.FrenzyEnded += this.OnFrenzyEnded;
    BaseProp.PropDestroyed += this.OnPropDestroyed;
    m_instance = this;
    this.frenzyTimer = this.gameObject.AddComponent<Timer>();
  }
  
  private void OnDestroy()
  {
    m_instance = null;
    PowerupFreeze.FreezeTimeStarted -= this.pauseTimer;
    PowerupFreeze.FreezeTimeEnded -= this.resumeTimer;
    GameModule.gameEnded -= this.onGameEnd;
    GameModule.exitGame -= this.onGameEnd;
    Frenzy.FrenzyStarted -= this.OnFrenzyStarted;
    Frenzy.FrenzyEnded -= this.OnFrenzyEnded;
    BaseProp.PropDestroyed -= this.OnPropDestroyed;
  }
  
  private void OnPropDestroyed(BaseProp _prop)
  {
    PropHealth health = _prop.GetComponent<PropHealth>();
    if (!(health != null) || !health.affectBuildUp)
      return;
    this.AddFrenzyBuildUp(health.getMaxHealth());
  }

  private void OnFrenzyStarted()
  {
    Lantalin.dispatchEvent(new PEventObject(PEvent.EnterFrenzy));
  }
  
  private void OnFrenzyEnded()
  {
    Lantalin.dispatchEvent(new PEventObject(PEvent.ExitFrenzy));
  }
  
  private void pauseTimer()
  {
    // Freeze time holds the countdown only during a frenzy.
    if (!this.inFrenzy)
      return;
    this.frenzyTimer.pause();
  }
  
  private void resumeTimer()
  {
    if (!this.inFrenzy)
      return;
    this.frenzyTimer.resume();
  }
  
  private void OnPrepareScene()
  {
    Frenzy.frenzyNumber = 1;
    this.frenzyMaxValue = Frenzy.frenzyNumber * this.frenzyMaxAdditionPerFrenzyNumber;
    this.ResetBuildUp();
  }
  
  private void onGameEnd()
  {
    this.EndFrenzy();
  }
  
  public static bool isInFrenzy()
  {
    return Frenzy.m_instance.inFrenzy;
  }

  public static void ForceFrenzyEnter()
  {
    if (Frenzy.m_instance == null)
    {
      Debug.LogError("FRENZY COMPONENT NOT ADDED");
    }
    else
    {
      if (Frenzy.m_instance.inFrenzy)
        Frenzy.m_instance.EndFrenzy();
      // Adding a full bar always reaches the threshold, so a new frenzy starts.
      Frenzy.m_instance.AddFrenzyBuildUp(Frenzy.m_instance.frenzyMaxValue);
    }
  }
  
  public static int getCurrentFrenzyCount()
  {
    return Frenzy.frenzyNumber;
  }

  private void AddFrenzyBuildUp(int _addition)
  {
    // Example with a threshold of 2000: a prop with max health 500 adds 500 and reports 0.25.
    // Buildup that meets or passes the threshold is clamped to it and starts a frenzy, and it
    // stays capped while the frenzy runs.
    this.frenzyCurrentValue += _addition;
    if (!this.inFrenzy && this.frenzyMaxValue <= this.frenzyCurrentValue)
    {
      this.frenzyCurrentValue = this.frenzyMaxValue;
      this.StartFrenzy();
    }
    if (this.frenzyCurrentValue > this.frenzyMaxValue)
      this.frenzyCurrentValue = this.frenzyMaxValue;
    this.notifyBuildUp();
  }
  
  private void ResetBuildUp()
  {
    this.frenzyCurrentValue = 0;
    this.notifyBuildUp();
  }
  
  private void notifyBuildUp()
  {
    float _procent = (float) this.frenzyCurrentValue / this.frenzyMaxValue;
    if (Frenzy.FrenzyBuildupChanged != null)
      Frenzy.FrenzyBuildupChanged(_procent);
    Lantalin.dispatchEvent(new FloatPEventObject(PEvent.SetFrenzyBuildup, _procent));
  }
  
  private void StartFrenzy()
  {
    // Raising frenzyNumber here makes the threshold set in EndFrenzy grow by 2000 per frenzy, so
    // it is 4000 after the first one.
    ++Frenzy.frenzyNumber;
    Frenzy.FrenzyStarted();
    this.inFrenzy = true;
    this.frenzyTimer.resetClear();
    // Lasts 8 seconds plus the saved UiDisco value, then calls EndFrenzy.
    this.frenzyTimer.setTimer(Frenzy.FRENZY_LENGTH + SaveManager.loadValueInt("UiDisco"), new Action(this.EndFrenzy), false);
  }
  
  private void EndFrenzy()
  {
    this.inFrenzy = false;
    this.frenzyCurrentValue = 0;
    Frenzy.FrenzyEnded();
    this.frenzyTimer.resetClear();
    this.frenzyMaxValue = this.frenzyMaxAdditionPerFrenzyNumber * Frenzy.frenzyNumber;
    this.notifyBuildUp();
  }
}
