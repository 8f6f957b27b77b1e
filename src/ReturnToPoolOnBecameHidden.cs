using UnityEngine;

/// <summary>
/// Sends this object back to the pool once no camera renders it. A check half a second after
/// enabling also covers objects that are never seen.
/// </summary>
public class ReturnToPoolOnBecameHidden : MonoBehaviour {

	private Renderer m_renderer;

	// Use this for initialization
	private void Awake()
	{
		m_renderer = renderer;
	}

	private void OnEnable()
	{
		Invoke("CheckVisibility", 0.5f);
	}

	/// <summary>
	/// Handles objects that spawn off-screen, where Unity never calls OnBecameInvisible because
	/// they were never visible.
	/// </summary>
	private void CheckVisibility()
	{
		if (gameObject.activeSelf && !m_renderer.isVisible)
		{
			OnBecameInvisible();
		}
	}

	private void OnBecameInvisible()
	{
		if (gameObject.activeSelf) // OnBecameInvisible can be called many times; an inactive object has already been returned.
		{
			// Cancels the pending visibility check so a pooled object is not returned twice.
			CancelInvoke();
			PropBreakPool.returnToPool(gameObject);
		}
	}
}
