/*
 * Shows one of two visual objects and hides the other, and reports the horizontal world-space
 * bounds width of either visual's renderer.
 */
using UnityEngine;

public class DeactivateableObject : MonoBehaviour {
	
	[SerializeField] private GameObject activeVisual = null;
	[SerializeField] private GameObject deactivatedVisual = null;	
	
	#region -public-
	
	public void activate() {
		this.activeVisual.SetActive(true);
		this.deactivatedVisual.SetActive(false);
	}
	
	public void deactivate() {
		this.activeVisual.SetActive(false);
		this.deactivatedVisual.SetActive(true);
	}
	
	#endregion
	#region -public-
	
	public float getWidthActive() {
		return this.activeVisual.renderer.bounds.size.x;
	}
	public float getWidthDeactivated() {
		return this.deactivatedVisual.renderer.bounds.size.x;
	}
	
	#endregion
}
