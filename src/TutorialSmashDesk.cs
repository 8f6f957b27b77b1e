/*
 * Tutorial step that waits until at least one Monitor and one FileCabinet prop are destroyed, in
 * either order, then raises taskCompletedEvent and destroys itself.
 */
using System;
using UnityEngine;

public class TutorialSmashDesk : MonoBehaviour, ITutorial
{
	#region ITutorial implementation

	public event Action taskCompletedEvent;

	#endregion

	private bool monitorDestroyed = false;
	private bool cabinetDestroyed = false;

	// Use this for initialization
	public void Awake () 
	{
		BaseProp.PropDestroyed +=  listener;
	}

	/// <summary>
	/// The flags persist between calls, so each type needs to be seen only once; any other prop
	/// type leaves both unchanged.
	/// </summary>
	void listener( BaseProp _prop )
	{
		PropTypeComponent propTypeHolder = _prop.GetComponent<PropTypeComponent>();
		switch( propTypeHolder.myType )
		{
		case PropType.Monitor:
			monitorDestroyed = true;
			break;
		case PropType.FileCabinet:
			cabinetDestroyed = true;
			break;
		}

		if( monitorDestroyed && cabinetDestroyed )
		{
			taskCompletedEvent();
			Destroy(this);
		}
	}

	void OnDestroy()
	{
		BaseProp.PropDestroyed -=  listener;
		//clean up the list
		taskCompletedEvent = null;
	}
}
