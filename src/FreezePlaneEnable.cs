/*
 * Shows a plane while a freeze powerup runs. Awake subscribes to PowerupFreeze's static start and
 * end events, then hides the object. On start it plays AnimateAlphaIn forward from time 0 and
 * shows the object. On end it plays the same clip backward from its end and hides the object once
 * the clip's length has passed.
 */
using System.Collections;
using UnityEngine;

public class FreezePlaneEnable : MonoBehaviour {
	private Animation m_animation; 
	private AnimationState fadeIn;

	void Awake(){
        PowerupFreeze.FreezeTimeStarted += OnFreeze;
        PowerupFreeze.FreezeTimeEnded += OnFreezeEnd;
        
        m_animation = this.animation;
		fadeIn = m_animation["AnimateAlphaIn"];
		// The clip plays through one time instead of repeating, in either direction.
		fadeIn.wrapMode = WrapMode.Once;
        
	    // The static event subscriptions above stay in place while the object is inactive, so a
	    // later freeze can still reactivate it.
	    gameObject.SetActive(false);
	}
	
	private void OnFreeze(){
        // A fade-out still pending from the last freeze must not hide the plane during this one.
        StopAllCoroutines();
        m_animation.Play(fadeIn.name);
        fadeIn.time = 0.0f;
        fadeIn.speed = 1.0f;
        gameObject.SetActive(true);
    }
	
	private void OnFreezeEnd(){
        StartAnimationOut();
    }
	
	public void StartAnimationOut(){
		m_animation.Play(fadeIn.name);
		fadeIn.time = fadeIn.length;
		fadeIn.speed = -1.0f;
		// An inactive object cannot start a coroutine, so the hide is scheduled only while the
		// plane is shown.
		if (gameObject.activeSelf) {
			StartCoroutine(disable(fadeIn.length));
		}
	}
	
	IEnumerator disable(float time){
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}
    
    private void OnDestroy(){
        PowerupFreeze.FreezeTimeStarted -= OnFreeze;
        PowerupFreeze.FreezeTimeEnded -= OnFreezeEnd;
    }
}
