using UnityEngine;

/// <summary>
/// 3D button that dispatches its event and then runs its action when released; either may be
/// missing. Also the receiver of the "setEvent" message sent to the Clippy orbs.
/// </summary>
public class T3DEventActionButton : Button3D
{
	private PEventObject pEventObject;
	private System.Action action;

	public override PEventObject buttonEvent
	{
		get { return pEventObject; }
	}

	public void setEvent( PEventObject _pEventObject )
	{
		pEventObject = _pEventObject;
	}

	public void setAction( System.Action _action )
	{
		action = _action;
	}

	protected override void onButtonRelease()
	{
		// A null event or PEvent.None sends nothing; the level cards pass null and act only.
		if ( pEventObject != null && pEventObject.m_event != PEvent.None )
		{
			Lantalin.dispatchEvent( pEventObject );
		}

		if ( action != null )
		{
			action.Invoke();
		}
	}
}
