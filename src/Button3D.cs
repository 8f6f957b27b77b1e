using UnityEngine;

/// <summary>
/// Base of the 3D buttons. TouchManager3D hands it the press and the release of a touch whose ray
/// hit its object's collider or a child's; only a release over the button that was pressed runs
/// onButtonRelease, a release elsewhere just ends the press.
/// </summary>
public abstract class Button3D : MonoBehaviour
{
	/// <summary>
	/// The event a release would send now, or null when the button sends none (an action-only
	/// button). Read-only; listed by the host.
	/// </summary>
	public abstract PEventObject buttonEvent { get; }

	protected abstract void onButtonRelease();

	public void handleTouch( TouchEventType _type )
	{
		// Press and releaseOutside change nothing on a 3D button; TouchManager3D keeps which finger
		// pressed what.
		if ( _type == TouchEventType.release )
		{
			onButtonRelease();
		}
	}
}
