using UnityEngine;

/// <summary>
/// Should you want to scale a texture (in center of the screen, on given Z) so that it fills most, but not all, of the viewport, this is your go-to solution.
/// In order to do that, you need to scale and reposition (best done in that order).
/// Attach this script to your gameObject or prefab and it'll be able to handle all of that automatically.
/// </summary>
public class ScaleToHeight : MonoBehaviour
{
	public Camera targetCamera;
	
	public float targetWidth;
	public float targetHeight;
	public float targetAspect;
	public float aspectDifference;
	public float cameraAspect;
	/// <summary>
	/// Shrinks the usable width: 1.17 applied to 90% of the viewport leaves about 77% of the screen
	/// width.
	/// </summary>
	public float divider		= 1.17f;
	
	// ----------------------------------------------------------------------
	// Main
	// ----------------------------------------------------------------------

	public void scale()
	{
		if( this.targetCamera == null )
		{
			this.targetCamera	= Camera.main;
		}
		
		Material material	= this.gameObject.renderer.material;
		// The renderer's main texture must be set before scale is called, because its pixel size
		// sets the aspect.
		this.targetWidth	= material.mainTexture.width;
		this.targetHeight	= material.mainTexture.height;
		
		this.setAspect();
	}

	private void setAspect()
	{
		this.targetAspect	= targetWidth / this.targetHeight;
		// current global coordinates for the viewport in directions of interest
		Vector3 left	= this.targetCamera.ViewportToWorldPoint( new Vector3( 0.0f, 0, 0 ) );
		// Only 0.9 of the viewport width is measured, before the divider is applied.
		Vector3 right	= this.targetCamera.ViewportToWorldPoint( new Vector3( 0.9f, 0, 0 ) );
		Vector3 top		= this.targetCamera.ViewportToWorldPoint( new Vector3( 0.0f, 1, 0 ) );
		Vector3 bottom	= this.targetCamera.ViewportToWorldPoint( new Vector3( 0.0f, 0, 0 ) );
		// viewport height and width in global coordinates
		float viewportHeight	= Vector3.Distance( top, bottom );
		float viewportWidth		= Vector3.Distance( left, right ) / this.divider;
		// apply scale - what the texture WOULD be, was it 1 to 1 class compatible...
		float targetHeight		= viewportWidth / this.targetAspect;
		// check whether this would fill the entire screen
		if( targetHeight > viewportHeight * 0.7f )
		{
			// we need to limit the scale here so that the sprite wouldn't end up cut out
			// find out by how much we need to limit the scale
			this.aspectDifference	= viewportHeight / targetHeight * 0.7f;
		}
		else
		{
			this.aspectDifference	= 1.0f;
		}
		// apply the scale
		this.gameObject.transform.localScale	= new Vector3( viewportWidth * this.aspectDifference, targetHeight * this.aspectDifference, 1.0f );
	}

	private void Update()
	{
		// Pressing A rescales at runtime, for example after a resolution change.
		if( Input.GetKeyUp( KeyCode.A ) )		
		{
			this.setAspect();
		}
	}
}
