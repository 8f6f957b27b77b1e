/*
 * Tutorial step finished by the first completed combo whose required prop type is Copier, ignoring
 * others; it then raises taskCompletedEvent and destroys itself, unhooking the static event.
 */
using System;
using UnityEngine;

public class TutorialEpicCombo :  MonoBehaviour, ITutorial
{
	#region ITutorial implementation

	public event Action taskCompletedEvent;

	#endregion
	
	public void Awake()
	{
		ComboPropDestruction.comboCompleteEvent +=  listener;
	}
	
	void listener( ComboPropDestruction _combo )
	{
		if( _combo.typeRequired == PropType.Copier )
		{
			taskCompletedEvent();
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		ComboPropDestruction.comboCompleteEvent -=  listener;
		//clean up the list
		taskCompletedEvent = null;
	}
}
