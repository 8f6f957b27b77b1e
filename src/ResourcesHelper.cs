using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Typed wrappers over Resources.Load and Resources.LoadAll. The multi-asset loaders keep only the
/// entries that are a T (or carry a T component), return them in reverse load order, and log a
/// warning when any were dropped.
/// </summary>
public static class ResourcesHelper
{
	public static T Load<T>( string _resourcePath ) where T : UnityEngine.Object
	{
		return (T)Resources.Load( _resourcePath, typeof( T ) );
	}
	
	public static T[] LoadAllAssetsOfType<T>( string _resourcePath ) where T : UnityEngine.Object
	{
		var objects = Resources.LoadAll( _resourcePath, typeof( T ) );
		List<T> convertedObjects = new List<T>();
		
		// Walks backwards, so results come out reversed: load order a, b, c gives c, b, a.
		for ( int i = objects.Length - 1; i > -1; i-- ) {
			T convertedObject = objects[i] as T;
			
			if ( convertedObject != null ) {
				convertedObjects.Add( convertedObject );
			}
		}
		
		// Warns whenever at least one loaded object was not a T and was left out.
		if ( ( convertedObjects.Count != objects.Length ) ) {
			Debug.LogWarning( "Loaded more objects than were able to be converted into: " + typeof( T ) );
		}
		
		return convertedObjects.ToArray();
	}
	
	public static T LoadPrefabComponent<T>( string _resourcePath ) where T : UnityEngine.Component
	{
		GameObject prefab = (GameObject)Resources.Load( _resourcePath, typeof( GameObject ) );
		// Throws NullReferenceException if no GameObject exists at the path; returns null if the
		// prefab has no T.
		return prefab.GetComponent<T>();
	}
	
	public static T[] LoadAllPrefabComponents<T>( string _resourcePath ) where T : UnityEngine.Component
	{
		var objects = Resources.LoadAll( _resourcePath, typeof( GameObject ) );
		List<T> convertedObjects = new List<T>();
		
		for ( int i = objects.Length - 1; i > -1; i-- ) {
			// Same reversed order; LoadAll was filtered to GameObject, so only a missing component
			// drops an entry.
			T convertedObject = ( (GameObject)objects[i] ).GetComponent<T>();
			
			if ( convertedObject != null ) {
				convertedObjects.Add( convertedObject );
			}
		}
		
		if ( ( convertedObjects.Count != objects.Length ) ) {
			Debug.LogWarning( "Loaded more objects than found components; check the folder you are loading from. You may be parsing all Resources/ folders and subfolders." );
		}
		
		return convertedObjects.ToArray();
	}
	
	public static GameObject LoadAndInstantiate( string _assetPath )
	{
		// The load is untyped, so the cast throws InvalidCastException if the asset is not a
		// GameObject.
		GameObject prefab = (GameObject)Resources.Load( _assetPath );
		return (GameObject)UnityEngine.Object.Instantiate( prefab );
	}
}
