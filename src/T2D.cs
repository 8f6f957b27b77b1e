/*
 * Acts as a static hub for the 2D layer: it holds the entity, font and sprite engines, a prefab
 * library loaded from a Resources folder, and factories that add string and sprite components to
 * Lantalin.gameObjectInstance. The engines must be created through the set*Engine methods before
 * update or any create call, and setResources must run before instantiate can find anything.
 * createString temporarily changes the font engine's line height, so it depends on fontEngine
 * already being set.
 */
using UnityEngine;
using System.Collections.Generic;

public class T2D : MonoBehaviour
{
	public static FEntityEngine entityEngine = null;
	public static FontEngine fontEngine = null;
	public static SpriteEngine spriteEngine = null;

	/// <summary>
	/// Starts empty, so until setResources runs every instantiate call misses and returns null.
	/// </summary>
	private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(1);

	public static void setResources( string _resourcesFolder )
	{
		Object[] folder          = Resources.LoadAll( _resourcesFolder,       typeof( GameObject ) );
		int      folderLength    = folder.Length;
		// Replaces the whole dictionary, so a second call drops prefabs loaded from an earlier
		// folder.
		prefabs                  = new Dictionary<string, GameObject>( folder.Length );

		for( int i = 0; i < folderLength; i += 1 )
		{
			GameObject prefab = ( GameObject ) folder[ i ];
			// Dictionary.Add throws on a duplicate key, so two prefabs sharing a name in the
			// folder stop the load.
			prefabs.Add( prefab.name, prefab );
		}
	}


	public static GameObject instantiate( string _prefabName, Vector3? _position = null )
	{
		GameObject prefab = null;
		// On a miss, TryGetValue leaves prefab null.
		prefabs.TryGetValue( _prefabName, out prefab );

		if( prefab == null )
		{
			Debug.LogWarning( "Can't instantiate prefab \"" + _prefabName + "\": not found in library!" );
			return null;
		}

		GameObject go = (GameObject) Object.Instantiate( prefab );
		// Renames the clone to the library key, replacing Unity's "(Clone)" suffix.
		go.name = _prefabName;
		// A null position keeps whatever position the prefab itself carries.
		go.transform.position = _position != null ? _position.Value : go.transform.position;
		
		return go;
	}

	public static void update()
	{
		// Any engine left unset makes this throw, so all three setters must run first.
		entityEngine.update();
		fontEngine.update();
		spriteEngine.update();
	}

	public static void setEntityEngine( int maxEntityAmount, Camera cameraReference, int layer )
	{
		entityEngine = new FEntityEngine( maxEntityAmount, cameraReference, layer );
	}

	public static void setSpriteEngine( string atlasPath, Camera cameraReference, int layer, int maxSpriteAmount, int textureWidth, int textureHeight )
	{
		spriteEngine = new SpriteEngine( atlasPath, cameraReference, layer, maxSpriteAmount, textureWidth, textureHeight, false, true );
		// Shifts the sprite engine's object 4501 units along z from where it was created.
		spriteEngine.m_gameObject.transform.position += new Vector3( 0, 0, 4501 );
	}

	public static void setFontEngine( string fontFolder, int maxCharacters, Camera cameraReference, int layer )
	{
		fontEngine = new FontEngine( fontFolder, maxCharacters, cameraReference, layer, false );
		// The font engine's sprite object is shifted 4441 units along z, 60 less than the sprite
		// engine's shift.
		fontEngine.m_spriteEngine.m_gameObject.transform.position += new Vector3( 0, 0, 4441 );
	}


	/// <summary>
	/// The first call creates the string and stores it in the caller's variable; later calls only
	/// replace the text, ignoring position, size, alignment and colour.
	/// </summary>
	public static void safeString<T>( ref T _variableReference, string _text, Vector3 _position = default( Vector3 ), float _size = 1, FAlign _xAlignment = FAlign.CENTER, FAlign _yAlignment = FAlign.CENTER, FontColor _fontColor = new FontColor() ) where T : T2DString
	{
		if( _variableReference == null )
		{
			_variableReference = createString<T>( _text, _position, _size, _xAlignment, _yAlignment, _fontColor );
		}
		else
		{
			_variableReference.setText( _text );
		}
	}


	public static void safeDestroy<T>( ref T _referenceToDestroy ) where T : class, T2DEntity
	{
		// A null reference is a no-op, and clearing the caller's variable afterwards makes
		// repeated calls harmless.
		if( _referenceToDestroy         == null )  return;
		
		_referenceToDestroy.destroy();
		_referenceToDestroy = null;
	}

	public static T createString<T>( string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor = new FontColor(), float _lineHeight = -1 ) where T : T2DString
	{
		// Every string component is added to the same shared game object.
		T stringEntity = Lantalin.gameObjectInstance.AddComponent<T>();
		
		float originalLineHeight = fontEngine.m_lineHeight;
		// Any value above -1 overrides the line height only for this createEntity call and is
		// restored afterwards; e.g. 20 applies 20 during creation, while the default -1 leaves it
		// untouched.
		if( _lineHeight > -1 )
			fontEngine.m_lineHeight = _lineHeight;
		
		stringEntity.createEntity( _text, _position, _size, _xAlignment, _yAlignment, _fontColor );
		fontEngine.m_lineHeight = originalLineHeight;
		
		return stringEntity;
	}


	public static T2DString createString( string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor = new FontColor(), float _lineHeight = -1 )
	{
		return createString<T2DString>( _text, _position, _size, _xAlignment, _yAlignment, _fontColor, _lineHeight );
	}


	public static T2DSprite createSprite( T2DSpriteFrame _spriteFrame, Vector3 _position, float _rotation = 0, int _spriteOrder = 100 )
	{
		T2DSprite spriteEntity = Lantalin.gameObjectInstance.AddComponent<T2DSprite>();
		spriteEntity.createEntity( _spriteFrame, _position, _rotation, _spriteOrder );
		
		return spriteEntity;
	}

	public static T createSprite<T>( T2DSpriteFrame _spriteFrame, Vector3 _position, float _rotation, int _spriteOrder = 100 ) where T : T2DSprite
	{
		T spriteEntity = Lantalin.gameObjectInstance.AddComponent<T>();
		spriteEntity.createEntity( _spriteFrame, _position, _rotation, _spriteOrder );
		
		return spriteEntity;
	}
}
