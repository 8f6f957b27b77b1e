/*
 * Moves its GameObject to the scene root and destroys it once SplashModule raises
 * LantalinLoadToSplashComplete, unsubscribing when destroyed.
 */
using UnityEngine;

public class DestroyOnLantalinSplashEvent : MonoBehaviour
{
	void Awake()
	{
		SplashModule.LantalinLoadToSplashComplete += onPohjnmaaSplasEvent;
		
		transform.parent = null;
	}
	
	void onPohjnmaaSplasEvent()
	{
		Destroy( gameObject );
	}
	
	void OnDestroy()
	{
		SplashModule.LantalinLoadToSplashComplete -= onPohjnmaaSplasEvent;
	}
}
