using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The 3D half of the interface, twin of T2D: the camera it is seen through, the prefabs of one
/// Resources folder keyed by name, and helpers that make the clones spin, bob and act as buttons.
/// </summary>
public static class T3D
{
	private static Camera m_camera = null;

	private static Dictionary<string, GameObject> m_prefabs = new Dictionary<string, GameObject>( 1 );

	/// <summary>
	/// An object made floating. m_offset is the part of the bob last added to its position, so
	/// update moves it by the change only and other movers (iTween.MoveTo on the shop's cans) are
	/// not undone; left alone, it bobs around the position it had when made floating.
	/// </summary>
	private class FloatingObject
	{
		public GameObject m_gameObject;
		public Vector3 m_amplitude;
		public float m_period;
		public float m_time;
		public Vector3 m_offset;
	}

	private static List<FloatingObject> m_floatingObjects = new List<FloatingObject>();

	public static void setCamera( Camera _camera )
	{
		m_camera = _camera;
	}

	public static Camera getCamera()
	{
		return m_camera;
	}

	public static void setResources( string _resourcesFolder )
	{
		Object[] folder          = Resources.LoadAll( _resourcesFolder,       typeof( GameObject ) );
		int      folderLength    = folder.Length;
		// As in T2D: the dictionary is replaced, and prefab names must be unique.
		m_prefabs                = new Dictionary<string, GameObject>( folder.Length );

		for( int i = 0; i < folderLength; i += 1 )
		{
			GameObject prefab = ( GameObject ) folder[ i ];
			m_prefabs.Add( prefab.name, prefab );
		}
	}

	/// <summary>
	/// Clones the prefab where it stands and then moves it to the given pose, as T2D.instantiate
	/// does; so the clone's Awake sees the prefab's own position (GearShopSelectButton reads its
	/// position again in setData for this reason).
	/// </summary>
	public static GameObject instantiate( string _prefabName, Vector3? _position = null, Quaternion? _rotation = null )
	{
		GameObject prefab = getPrefab( _prefabName );

		if( prefab == null )
			return null;

		GameObject go = (GameObject) Object.Instantiate( prefab );
		// Named by its key, without Unity's "(Clone)" suffix.
		go.name = _prefabName;

		if( _position != null )
			go.transform.position = _position.Value;
		if( _rotation != null )
			go.transform.rotation = _rotation.Value;

		return go;
	}

	/// <summary>
	/// Clones the prefab straight at the given pose (the prefab's own where none is given) with the
	/// engine's placing Instantiate, so the clone's Awake already sees it.
	/// </summary>
	public static GameObject instantiateRaw( string _prefabName, Vector3? _position = null, Quaternion? _rotation = null )
	{
		GameObject prefab = getPrefab( _prefabName );

		if( prefab == null )
			return null;

		Vector3    position = _position != null ? _position.Value : prefab.transform.position;
		Quaternion rotation = _rotation != null ? _rotation.Value : prefab.transform.rotation;

		GameObject go = (GameObject) Object.Instantiate( prefab, position, rotation );
		// Named by its key: AvatarModule finds "Avatar/Armature/Bust/Head" right after.
		go.name = _prefabName;

		return go;
	}

	private static GameObject getPrefab( string _prefabName )
	{
		GameObject prefab = null;
		m_prefabs.TryGetValue( _prefabName, out prefab );

		if( prefab == null )
			Debug.LogWarning( "Can't instantiate prefab \"" + _prefabName + "\": not found in library!" );

		return prefab;
	}

	/// <summary>
	/// The reference is left null afterwards, so repeated calls do nothing.
	/// </summary>
	public static void safeDestroy( ref GameObject _gameObject )
	{
		if( _gameObject == null )
			return;

		Object.Destroy( _gameObject );
		_gameObject = null;
	}

	/// <summary>
	/// Spins the object by _rotationSpeed degrees a second (RotateThis); a second call changes the
	/// speed instead of adding a second spin.
	/// </summary>
	public static void makeRotating( GameObject _gameObject, Vector3 _rotationSpeed )
	{
		RotateThis rotator = _gameObject.GetComponent<RotateThis>();

		if( rotator == null )
			rotator = _gameObject.AddComponent<RotateThis>();

		rotator.rotationSpeed = _rotationSpeed;
	}

	/// <summary>
	/// Bobs the object by _amplitude times a sine of _period seconds, from update; it is dropped
	/// from the list once destroyed.
	/// </summary>
	public static void makeFloating( GameObject _gameObject, Vector3 _amplitude, float _period )
	{
		FloatingObject floating = new FloatingObject();
		floating.m_gameObject = _gameObject;
		floating.m_amplitude  = _amplitude;
		floating.m_period     = _period;
		floating.m_time       = 0f;
		floating.m_offset     = Vector3.zero;

		m_floatingObjects.Add( floating );
	}

	public static void makeEventButton( GameObject _gameObject, PEventObject _pEventObject )
	{
		makeEventActionButton( _gameObject, _pEventObject, null );
	}

	public static T3DEventActionButton makeEventActionButton( GameObject _gameObject, PEventObject _pEventObject, System.Action _action )
	{
		T3DEventActionButton button = _gameObject.AddComponent<T3DEventActionButton>();
		button.setEvent( _pEventObject );
		button.setAction( _action );

		return button;
	}

	public static void makeToggleButton( GameObject _gameObject, PEventObject _pEventWhenOn, PEventObject _pEventWhenOff )
	{
		T3DToggleButton button = _gameObject.AddComponent<T3DToggleButton>();
		button.setEvents( _pEventWhenOn, _pEventWhenOff );
	}

	public static void update()
	{
		// Walks backwards so destroyed objects can be removed on the way.
		for( int i = m_floatingObjects.Count - 1; i >= 0; i -= 1 )
		{
			FloatingObject floating = m_floatingObjects[ i ];

			if( floating.m_gameObject == null )
			{
				m_floatingObjects.RemoveAt( i );
				continue;
			}

			floating.m_time += Time.deltaTime;

			Vector3 offset = floating.m_amplitude * Mathf.Sin( floating.m_time * 2f * (float) System.Math.PI / floating.m_period );
			floating.m_gameObject.transform.position += offset - floating.m_offset;
			floating.m_offset = offset;
		}
	}
}
