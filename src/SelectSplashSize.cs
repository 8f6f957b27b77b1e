/*
 * Sets this renderer's texture from Resources, taking the -low variant when the longer screen side
 * is under 1024.
 */
using UnityEngine;

public class SelectSplashSize : MonoBehaviour
{
	string tex = "valvorio-splash";
	void Awake()
	{
		if ( Mathf.Max( Screen.width, Screen.height ) < 1024 ) {
			tex += "-low";
		}
		renderer.material.mainTexture = (Texture2D)Resources.Load( tex );
	}
}
