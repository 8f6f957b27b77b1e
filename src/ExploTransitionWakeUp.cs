/*
 * One-shot explosion that turns its object on when activated and off again after length seconds.
 * Stopping coroutines first restarts that countdown on each activation.
 */
using UnityEngine;
using System.Collections;

public class ExploTransitionWakeUp : OneShotExplosion {
	public float length = 1.0f;
	
	override public void Activate(Vector3 _position){
		gameObject.SetActive(true);
		
		StopAllCoroutines();
		StartCoroutine(Disable());
		
		base.Activate(_position);
	}
	
	IEnumerator Disable(){
        yield return new WaitForSeconds(length);
		gameObject.SetActive(false);
    }
}
