/*
 * Runs the callback on the first mouse-down over this object's collider, then clears it.
 */
using UnityEngine;

public class TouchableCollider : MonoBehaviour
{
	public System.Action onTouchOneTimeCallback;
	
	void OnMouseDown()
	{
     	if ( onTouchOneTimeCallback != null ) {
			onTouchOneTimeCallback();
		}
		
		onTouchOneTimeCallback = null;
	}
}
