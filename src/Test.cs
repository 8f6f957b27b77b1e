/*
 * Switches the main camera to clearing with a solid color: grey on Awake, green 0.2 s later, red
 * when disabled or destroyed.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine( delayingCoroutine() );
		
	}
	
	private IEnumerator delayingCoroutine()
	{
		Camera.main.clearFlags = CameraClearFlags.Color;
		Camera.main.backgroundColor = Color.grey;
		yield return new WaitForSeconds( 0.2f );
		Camera.main.backgroundColor = Color.green;
	}
	
	void OnDisable() 
	{
		Camera.main.backgroundColor = Color.red;
	}
	
	void OnDestroy()
	{
		Camera.main.backgroundColor = Color.red;
	}
}
