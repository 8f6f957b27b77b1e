/*
 * A floating row of pips above a world point shows combo progress as current of max, built by the
 * static show. A call within one second of the previous show rebuilds the last meter in place,
 * keeping its anchor; otherwise a new meter object is created. Each meter removes itself one
 * second after it was last shown, or when the game is exited or a scene is prepared.
 */
using UnityEngine;
using System.Collections;

public class SceneComboMeter : MonoBehaviour 
{
	//how long to wait to definitly clear the meter
	const float newMeterLimit = 1f;
	/// <summary>
	/// Raises the meter 7 units above the point given to setAnchorPosition.
	/// </summary>
	Vector3 positionFixY = new Vector3( 0f, 7f, 0f ); 

	/// <summary>
	/// Most recent meter; its OnDestroy clears this, so show never reuses a destroyed meter.
	/// </summary>
	static SceneComboMeter LastInstance = null;
	static float lastShowTime = 0f;

	GameObject pipPrefab;
	Vector3 worldAnchorPosition;

	DeactivateableObject[] meterPips;

	public void Awake()
	{
		SceneComboMeter.LastInstance = this;
	}
	
	public void fadeAwayQuick()
	{
		StopAllCoroutines();
		StartCoroutine( fadeAway( 0.2f  ) );
	}

	IEnumerator fadeAway( float _fadeDuration )
	{
		yield return new WaitForSeconds( _fadeDuration );
		destroy();
	}

	void clear()
	{
		if ( meterPips != null )
		{
			// The pip objects go with their components, so a meter rebuilt in place keeps no old pips.
			for ( int i = meterPips.Length - 1; i > -1; i-- )
			{
				Destroy( meterPips[i].gameObject );
			}

			meterPips = null;
		}
	}

	public void destroy()
	{
		StopAllCoroutines();
		clear();
		Destroy( gameObject );		
	}

	public void OnDestroy()
	{
		if ( SceneComboMeter.LastInstance == this )
		{
			SceneComboMeter.LastInstance = null;
		}
	}

	public void setPrefabs( GameObject _pipPrefab )
	{
		pipPrefab = _pipPrefab;
	}
	
	public void setAnchorPosition( Vector3 _position )
	{
		worldAnchorPosition = _position + positionFixY;
		transform.position = _position + positionFixY;
	}

	public static void show( GameObject _pipPrefab, Vector3 _position, int _current, int _max )
	{
		if ( SceneComboMeter.LastInstance != null 
			&& Time.time - lastShowTime < newMeterLimit )
		{
			// Stopping coroutines cancels the pending fade, and the inner show starts a fresh
			// one-second fade.
			SceneComboMeter.LastInstance.StopAllCoroutines();
			SceneComboMeter.LastInstance.setPrefabs( _pipPrefab );
			SceneComboMeter.LastInstance.clear();
			SceneComboMeter.LastInstance.show( _current, _max );
		}
		else
		{
			GameObject g = new GameObject( "ComboMeter" );
			SceneComboMeter scm = g.AddComponent<SceneComboMeter>();
			scm.setAnchorPosition( _position );
			scm.setPrefabs( _pipPrefab );
			scm.show( _current, _max );
		}
	}

	void show( int _current, int _max )
	{
		lastShowTime = Time.time;

		meterPips = new DeactivateableObject[ _max ];

		// Pips with an index below _current are active; for example, 2 of 3 makes pips 0 and 1
		// active and pip 2 deactivated.
		for ( int i = _max - 1; i > -1; i-- )
		{
			DeactivateableObject prefabPip = pipPrefab.GetComponent<DeactivateableObject>();

			float width;
			bool deactive = (i >= _current);
			if ( deactive )
			{
				width = prefabPip.getWidthDeactivated();
			}
			else
			{
				width = prefabPip.getWidthActive();
			}

			// Pips step along the diagonal right-minus-forward direction, spaced by 0.8 of the
			// prefab pip's width for its state.
			Vector3 unitVector = ( Vector3.right - Vector3.forward );
			Vector3 spawnPosition = worldAnchorPosition + ( unitVector * width * 0.8f * i);

			GameObject pipObject = (GameObject)Instantiate( 
				pipPrefab, 
				spawnPosition,
				pipPrefab.transform.rotation );
			
			DeactivateableObject pip = pipObject.GetComponent<DeactivateableObject>();
			pip.transform.parent = transform;

			if ( deactive )
			{
				pip.deactivate( );
			}
			else
			{
				pip.activate( );
			}

			meterPips[i] = pip;
		}

		StartCoroutine( fadeAway( 1f ) );
	}

	public void OnExitIngame()
	{
		destroy();
	}

	public void OnPrepareScene()
	{
		destroy();
	}
}
