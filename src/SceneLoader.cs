/*
 * Starts BootupTimer, then one frame after Start additively loads the next build-index scene, so
 * scene 0 adds scene 1.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
	void Awake()
	{
		BootupTimer.start();
	}
	
	void Start()
	{
		StartCoroutine( LoadNextCoroutine() );
	}
	
	private IEnumerator LoadNextCoroutine()
	{
		yield return null;
		LoadNext();
	}
	
	private void LoadNext()
	{
		Application.LoadLevelAdditive( Application.loadedLevel + 1 );
	}
}
