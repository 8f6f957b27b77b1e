using UnityEngine;

/// <summary>
/// 3D button that flips between on and off on each release and sends the event of the state it
/// had when touched. Starts on; the "setToggle" message sets the state from outside.
/// </summary>
public class T3DToggleButton : Button3D
{
	private PEventObject pEventWhenOn;
	private PEventObject pEventWhenOff;
	private bool toggle = true;

	public override PEventObject buttonEvent
	{
		get { return toggle ? pEventWhenOn : pEventWhenOff; }
	}

	public void setEvents( PEventObject _pEventWhenOn, PEventObject _pEventWhenOff )
	{
		pEventWhenOn = _pEventWhenOn;
		pEventWhenOff = _pEventWhenOff;
	}

	public void setToggle( bool _isToggled )
	{
		toggle = _isToggled;
	}

	protected override void onButtonRelease()
	{
		PEventObject pEventObject = buttonEvent;

		// Unlike T2DToggleButton, the flip comes before the event is sent, so a setToggle made by
		// its handlers (ShopModule puts a can back on when coins are short) is kept.
		toggle = !toggle;

		if ( pEventObject != null && pEventObject.m_event != PEvent.None )
		{
			Lantalin.dispatchEvent( pEventObject );
		}
	}
}
