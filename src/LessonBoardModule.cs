/*
 * Keeps one LessonBoard instance for the tutorial. It is created in Awake and parked at z -100,
 * moved to its display position on EnterTutorial, and returned to the parked spot one second after
 * TutorialDone.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class LessonBoardModule : AbstractModule {

	private Vector3 position;
	private Vector3 storagePositoin;
	private Transform m_instance;

	private void Awake() {
		base.Awake();
		position = new Vector3(0.0f, 2.183f, 2.029f);
		// The parked position copies the display position with only z changed, so x and y stay the
		// same.
		storagePositoin = position;
		storagePositoin.z = -100f;
		
		m_instance = T3D.instantiate("LessonBoard").transform;
		m_instance.position = storagePositoin;
	}

	private void OnTutorialStarted() {
		m_instance.position = position;
	}

	private void OnTutorialComplete() {
		this.StartCoroutine(this.SetPosition());
	}

	/// <summary>
	/// The one-second wait keeps the board in place before it is moved back to storage.
	/// </summary>
	private IEnumerator SetPosition() {
		yield return new WaitForSeconds(1f);
		OnAnimationComplete();
	}

	private void OnAnimationComplete() {
		m_instance.position = storagePositoin;
	}

	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
			case PEvent.EnterTutorial : {
				OnTutorialStarted();
				break;
			}
			case PEvent.TutorialDone : {
				OnTutorialComplete();
				break;
			}
		}
	}
}
