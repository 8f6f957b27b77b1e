using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands touches to the 3D buttons. Each update takes the touches TouchManager2D gathered that no
/// 2D entity consumed, casts a ray from the T3D camera through each touch point against the
/// colliders on the uiLayerMask layers, and passes press and release to the Button3D hit.
/// </summary>
public class TouchManager3D
{
	/// <summary>
	/// Layers whose colliders can be touched; Lantalin sets 512, layer 9.
	/// </summary>
	public static int uiLayerMask = 0;

	/// <summary>
	/// The button each finger pressed, kept by finger id until that finger's release.
	/// </summary>
	private static Dictionary<int, Button3D> pressedButtons = new Dictionary<int, Button3D>();

	public static void update()
	{
		Camera camera = T3D.getCamera();

		// Nothing drawn by a missing or switched-off camera can be touched.
		if ( camera == null || !camera.enabled )
			return;

		for ( int i = 0; i < TouchManager2D.touchAmount; i++ )
		{
			TouchStruct touch = TouchManager2D.touches[ i ];

			if ( touch.phase == TouchPhase.Began )
			{
				if ( touch.wasConsumed )
					continue;

				Button3D button = getButtonAt( camera, touch.position );

				if ( button != null )
				{
					pressedButtons[ touch.fingerId ] = button;
					button.handleTouch( TouchEventType.press );
				}
			}
			else if ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
			{
				Button3D pressedButton;

				if ( !pressedButtons.TryGetValue( touch.fingerId, out pressedButton ) )
					continue;

				pressedButtons.Remove( touch.fingerId );

				// The button may have been destroyed while held.
				if ( pressedButton == null )
					continue;

				// Only a release over the very button that was pressed fires it.
				if ( touch.phase == TouchPhase.Ended && !touch.wasConsumed && getButtonAt( camera, touch.position ) == pressedButton )
					pressedButton.handleTouch( TouchEventType.release );
				else
					pressedButton.handleTouch( TouchEventType.releaseOutside );
			}
		}
	}

	/// <summary>
	/// The enabled Button3D on the nearest uiLayerMask collider under the screen point, found on
	/// the collider's object or its parents; null when there is none.
	/// </summary>
	private static Button3D getButtonAt( Camera _camera, Vector2 _screenPosition )
	{
		RaycastHit hit;

		if ( !Physics.Raycast( _camera.ScreenPointToRay( _screenPosition ), out hit, Mathf.Infinity, uiLayerMask ) )
			return null;

		for ( Transform t = hit.collider.transform; t != null; t = t.parent )
		{
			Button3D button = t.GetComponent<Button3D>();

			if ( button != null && button.enabled )
				return button;
		}

		return null;
	}
}
