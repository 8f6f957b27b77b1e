using UnityEngine;

/// <summary>
/// Swaps the material or texture on the first Renderer found under this object.
/// </summary>
public class ClippyTextureSwitcher : MonoBehaviour 
{
	Renderer m_renderer;
	public void Awake()
	{
		// Cached once; setMaterial and SetTexture throw if no child Renderer exists.
		m_renderer = gameObject.GetComponentInChildren<Renderer>();
	}

	public void setMaterial(Material _material)
	{
		m_renderer.material = _material;
	}

	public void SetTexture(Texture2D _texture)
	{
		m_renderer.material.mainTexture = _texture;
	}
}
