using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Batched 2D sprite renderer: up to maxSpriteAmount sprites on one texture atlas, drawn as the
/// quads of a single mesh on the engine's own game object (on the given layer). Sprite ids index
/// m_sprites; a removed id is handed out again only after the other free ids have been used.
/// Positions are in the 2D UI's world units (origin at the screen centre), relative to
/// m_gameObject. Sprites draw in ascending order (ties by id), later ones on top.
/// Colours are tints: 0.5 grey shows the art unchanged (the atlas shader doubles the vertex
/// colour), which is why T2DButton uses 0.5 grey as its enabled colour.
/// </summary>
public class SpriteEngine
{
	internal static readonly Color NEUTRAL_COLOR = new Color( 0.5f, 0.5f, 0.5f, 1f );


	public GameObject m_gameObject;
	public SpriteEngineSprite[] m_sprites;

	private int m_layer;
	private float m_textureWidth;
	private float m_textureHeight;
	private bool m_pixelSnap;
	private bool m_vertexColors;

	private Texture2D m_texture;
	private Mesh m_mesh;

	private int m_nextId = 0;
	private SpriteEngineTweenPool m_tweenPool = new SpriteEngineTweenPool();

	private List<int> m_drawList = new List<int>();
	private Vector3[] m_vertices = new Vector3[ 0 ];
	private Vector2[] m_uv = new Vector2[ 0 ];
	private Color[] m_colors = new Color[ 0 ];
	private int[] m_triangles = new int[ 0 ];

	/// <summary>
	/// The game object is put on the layer; cameraReference is expected to draw that layer (the
	/// engine leaves the camera as it is). _pixelSnap rounds the quad corners to whole units;
	/// _vertexColors sends the sprites' colours to the mesh. The atlas texture is looked up with
	/// Resources.Load(atlasPath); the texture size given here (not the loaded texture's) maps
	/// frame rectangles to UVs.
	/// </summary>
	public SpriteEngine( string atlasPath, Camera cameraReference, int layer, int maxSpriteAmount, int textureWidth, int textureHeight, bool _pixelSnap, bool _vertexColors )
	{
		m_layer = layer;
		m_textureWidth = textureWidth > 0 ? textureWidth : 1;
		m_textureHeight = textureHeight > 0 ? textureHeight : 1;
		m_pixelSnap = _pixelSnap;
		m_vertexColors = _vertexColors;

		m_sprites = new SpriteEngineSprite[ maxSpriteAmount ];
		for( int i = 0; i < maxSpriteAmount; i += 1 )
		{
			m_sprites[ i ] = new SpriteEngineSprite();
		}

		m_gameObject = new GameObject( "SpriteEngine " + atlasPath );
		m_gameObject.layer = m_layer;

		MeshFilter meshFilter = m_gameObject.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = m_gameObject.AddComponent<MeshRenderer>();

		m_mesh = new Mesh();
		meshFilter.mesh = m_mesh;

		// The atlas is missing art: the load gives a blank placeholder or nothing at all. Without a
		// texture the mesh is still built, so sprite state stays the same either way.
		m_texture = Resources.Load( atlasPath ) as Texture2D;
		if( m_texture != null )
		{
			Material material = meshRenderer.material;
			if( material != null )
			{
				material.mainTexture = m_texture;
			}
		}
	}

	// ********************************************************************
	// Sprites
	// ********************************************************************

	/// <summary>
	/// Returns the new sprite's id, or -1 when all sprites are in use. A null frame gives a sprite
	/// that is not drawn until setSpriteFrame gives it one (strings' anchor sprites stay so).
	/// </summary>
	public int addSprite( Vector3 _position, T2DSpriteFrame _frame )
	{
		int id = findFreeId();

		if( id < 0 )
		{
			Debug.LogWarning( "SpriteEngine: all " + m_sprites.Length + " sprites are in use" );
			return -1;
		}

		SpriteEngineSprite s = m_sprites[ id ];
		s.alive = true;
		s.frame = _frame;
		s.position = _position;
		s.rotation = Vector3.zero;
		s.scale = 1f;
		s.color = NEUTRAL_COLOR;
		s.order = 0;
		s.width = _frame != null ? _frame.width : 0;
		s.height = _frame != null ? _frame.height : 0;
		s.customSize = false;
		s.childScale = 1f;
		s.childRotation = 0f;
		s.parentId = -1;
		s.children.Clear();
		s.anchorEngine = null;
		s.anchorEntity = -1;
		s.anchorPosition = Vector3.zero;
		s.anchorRotation = 0f;
		s.anchorScale = 1f;
		s.tweenAmount = 0;

		return id;
	}

	/// <summary>
	/// Removes the sprite, its tweens and its child sprites. Ids that are not in use are ignored.
	/// </summary>
	public void removeSprite( int _id )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];

		clearTweens( s );
		s.alive = false;

		int[] children = s.children.ToArray();
		s.children.Clear();
		for( int i = 0; i < children.Length; i += 1 )
		{
			removeSprite( children[ i ] );
		}

		if( s.parentId >= 0 && s.parentId < m_sprites.Length )
		{
			m_sprites[ s.parentId ].children.Remove( _id );
		}

		s.frame = null;
		s.parentId = -1;
		s.anchorEngine = null;
		s.anchorEntity = -1;
	}

	public void setSpritePosition( int _id, Vector3 _position, bool _additive )
	{
		if( !isValid( _id ) ) return;

		if( _additive )
			m_sprites[ _id ].position += _position;
		else
			m_sprites[ _id ].position = _position;
	}

	public void setSpriteRotation( int _id, Vector3 _rotation )
	{
		if( !isValid( _id ) ) return;

		m_sprites[ _id ].rotation = _rotation;
	}

	/// <summary>
	/// Adds to the current rotation (degrees; z turns the sprite on screen).
	/// </summary>
	public void rotateSprite( int _id, Vector3 _rotation )
	{
		if( !isValid( _id ) ) return;

		m_sprites[ _id ].rotation += _rotation;
	}

	public void setSpriteScale( int _id, float _scale )
	{
		if( !isValid( _id ) ) return;

		m_sprites[ _id ].scale = _scale;
	}

	/// <summary>
	/// Sets the unscaled drawn size; it is kept when the frame changes later.
	/// </summary>
	public void setSpriteDimensions( int _id, float _width, float _height )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		s.width = _width;
		s.height = _height;
		s.customSize = true;
	}

	/// <summary>
	/// Without earlier setSpriteDimensions the sprite takes the new frame's size.
	/// </summary>
	public void setSpriteFrame( int _id, T2DSpriteFrame _frame )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		s.frame = _frame;

		if( !s.customSize && _frame != null )
		{
			s.width = _frame.width;
			s.height = _frame.height;
		}
	}

	/// <summary>
	/// Higher orders draw on top. _includeChildren gives the child sprites the same order.
	/// </summary>
	public void setSpriteOrder( int _id, int _order, bool _includeChildren = false )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		s.order = _order;

		if( _includeChildren )
		{
			for( int i = 0; i < s.children.Count; i += 1 )
			{
				setSpriteOrder( s.children[ i ], _order, true );
			}
		}
	}

	/// <summary>
	/// Sets the colour of the sprite and of its child sprites (a string's glyphs follow its
	/// anchor). With _setAlpha false the alpha values are kept.
	/// </summary>
	public void setSpriteColor( int _id, Color _color, bool _setAlpha )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		Color c = _color;
		if( !_setAlpha )
			c.a = s.color.a;
		s.color = c;

		for( int i = 0; i < s.children.Count; i += 1 )
		{
			setSpriteColor( s.children[ i ], _color, _setAlpha );
		}
	}

	/// <summary>
	/// Sets the alpha of the sprite and of its child sprites.
	/// </summary>
	public void setSpriteAlpha( int _id, float _alpha )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		Color c = s.color;
		c.a = _alpha;
		s.color = c;

		for( int i = 0; i < s.children.Count; i += 1 )
		{
			setSpriteAlpha( s.children[ i ], _alpha );
		}
	}

	// ********************************************************************
	// Tweens
	// ********************************************************************

	/// <summary>
	/// Tweens a property from _from to _to over _duration seconds of game time, starting after
	/// _delay seconds; until then the property is left alone. Tweens run in the order added, so
	/// of two running on one property the later one wins. At the end the _to value is set and,
	/// with _removeSpriteAfterTween, the sprite is removed. Scalar properties (scale, alpha) use
	/// the x component; rgb uses x, y, z as r, g, b; rotations use the whole vector (z on screen).
	/// child_scale and child_rot act on the child sprites only, the child_and_local ones on both.
	/// </summary>
	public void addTweenToSprite( int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay = 0f, bool _removeSpriteAfterTween = false )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];

		SpriteTween tween;
		tween.tweenId = m_tweenPool.allocate( _style, _from, _to, _duration, _delay );
		tween.property = _property;
		tween.removeSpriteAfterTween = _removeSpriteAfterTween;

		if( s.tweenAmount >= s.tweens.Length )
		{
			SpriteTween[] bigger = new SpriteTween[ s.tweens.Length * 2 ];
			System.Array.Copy( s.tweens, bigger, s.tweenAmount );
			s.tweens = bigger;
		}

		s.tweens[ s.tweenAmount ] = tween;
		s.tweenAmount += 1;
	}

	/// <summary>
	/// Stops the sprite's tweens where they are.
	/// </summary>
	public void removeTweens( int _id )
	{
		if( !isValid( _id ) ) return;

		clearTweens( m_sprites[ _id ] );
	}

	// ********************************************************************
	// Update
	// ********************************************************************

	public void update()
	{
		float deltaTime = Time.deltaTime;

		for( int id = 0; id < m_sprites.Length; id += 1 )
		{
			if( m_sprites[ id ].alive && m_sprites[ id ].tweenAmount > 0 )
			{
				runTweens( id, deltaTime );
			}
		}

		buildMesh();
	}

	private void runTweens( int _id, float _deltaTime )
	{
		SpriteEngineSprite s = m_sprites[ _id ];
		bool removeAfter = false;
		int i = 0;

		while( i < s.tweenAmount )
		{
			SpriteTween tween = s.tweens[ i ];
			SpriteEngineTween timing = m_tweenPool.get( tween.tweenId );

			float progress;
			if( !timing.advance( _deltaTime, out progress ) )
			{
				i += 1;
				continue;
			}

			applyTween( _id, tween.property, timing, timing.valueAt( progress ) );

			if( progress >= 1f )
			{
				if( tween.removeSpriteAfterTween )
					removeAfter = true;

				m_tweenPool.free( tween.tweenId );
				for( int k = i + 1; k < s.tweenAmount; k += 1 )
				{
					s.tweens[ k - 1 ] = s.tweens[ k ];
				}
				s.tweenAmount -= 1;
			}
			else
			{
				i += 1;
			}
		}

		if( removeAfter )
		{
			removeSprite( _id );
		}
	}

	private void applyTween( int _id, TweenProperty _property, SpriteEngineTween _timing, Vector3 _value )
	{
		SpriteEngineSprite s = m_sprites[ _id ];

		switch( _property )
		{
			case TweenProperty.position:
				s.position = _value;
				break;
			case TweenProperty.additivePosition:
				s.position += _value - _timing.last;
				_timing.last = _value;
				break;
			case TweenProperty.scale:
				s.scale = _value.x;
				break;
			case TweenProperty.child_scale:
				s.childScale = _value.x;
				break;
			case TweenProperty.child_and_local_scale:
				s.scale = _value.x;
				s.childScale = _value.x;
				break;
			case TweenProperty.rgb:
				setSpriteColor( _id, new Color( _value.x, _value.y, _value.z, 1f ), false );
				break;
			case TweenProperty.alpha:
				setSpriteAlpha( _id, _value.x );
				break;
			case TweenProperty.local_rot:
				s.rotation = _value;
				break;
			case TweenProperty.child_rot:
				s.childRotation = _value.z;
				break;
			case TweenProperty.child_and_local_rot:
				s.rotation = _value;
				s.childRotation = _value.z;
				break;
		}
	}

	private void buildMesh()
	{
		// Engine.reset or a scene change may have destroyed the game object; sprites still update.
		if( m_gameObject == null || m_mesh == null ) return;

		m_drawList.Clear();
		for( int id = 0; id < m_sprites.Length; id += 1 )
		{
			if( m_sprites[ id ].alive && m_sprites[ id ].frame != null )
			{
				m_drawList.Add( id );
			}
		}

		m_drawList.Sort( compareDrawOrder );

		int count = m_drawList.Count;
		if( m_vertices.Length != count * 4 )
		{
			m_vertices = new Vector3[ count * 4 ];
			m_uv = new Vector2[ count * 4 ];
			m_colors = new Color[ count * 4 ];
			m_triangles = new int[ count * 6 ];

			for( int k = 0; k < count; k += 1 )
			{
				int v = k * 4;
				int t = k * 6;
				m_triangles[ t ]     = v;
				m_triangles[ t + 1 ] = v + 1;
				m_triangles[ t + 2 ] = v + 2;
				m_triangles[ t + 3 ] = v;
				m_triangles[ t + 4 ] = v + 2;
				m_triangles[ t + 5 ] = v + 3;
			}
		}

		for( int k = 0; k < count; k += 1 )
		{
			int id = m_drawList[ k ];
			SpriteEngineSprite s = m_sprites[ id ];

			Vector3 position;
			float rotation;
			float scale;
			getWorldTransform( id, out position, out rotation, out scale );

			float halfWidth = s.width * scale * 0.5f;
			float halfHeight = s.height * scale * 0.5f;
			float cos = Mathf.Cos( rotation * Mathf.Deg2Rad );
			float sin = Mathf.Sin( rotation * Mathf.Deg2Rad );

			int v = k * 4;
			m_vertices[ v ]     = corner( position, -halfWidth, -halfHeight, cos, sin );
			m_vertices[ v + 1 ] = corner( position, -halfWidth,  halfHeight, cos, sin );
			m_vertices[ v + 2 ] = corner( position,  halfWidth,  halfHeight, cos, sin );
			m_vertices[ v + 3 ] = corner( position,  halfWidth, -halfHeight, cos, sin );

			// Frame rectangles count from the atlas' top left corner; v runs upwards.
			T2DSpriteFrame f = s.frame;
			float u0 = f.x / m_textureWidth;
			float u1 = ( f.x + f.width ) / m_textureWidth;
			float v1 = 1f - f.y / m_textureHeight;
			float v0 = 1f - ( f.y + f.height ) / m_textureHeight;
			m_uv[ v ]     = new Vector2( u0, v0 );
			m_uv[ v + 1 ] = new Vector2( u0, v1 );
			m_uv[ v + 2 ] = new Vector2( u1, v1 );
			m_uv[ v + 3 ] = new Vector2( u1, v0 );

			m_colors[ v ] = s.color;
			m_colors[ v + 1 ] = s.color;
			m_colors[ v + 2 ] = s.color;
			m_colors[ v + 3 ] = s.color;
		}

		m_mesh.Clear();
		m_mesh.vertices = m_vertices;
		m_mesh.uv = m_uv;
		if( m_vertexColors )
			m_mesh.colors = m_colors;
		m_mesh.triangles = m_triangles;
	}

	private int compareDrawOrder( int _a, int _b )
	{
		int orderA = m_sprites[ _a ].order;
		int orderB = m_sprites[ _b ].order;

		if( orderA != orderB )
			return orderA < orderB ? -1 : 1;

		return _a < _b ? -1 : ( _a > _b ? 1 : 0 );
	}

	private Vector3 corner( Vector3 _centre, float _x, float _y, float _cos, float _sin )
	{
		float x = _centre.x + _x * _cos - _y * _sin;
		float y = _centre.y + _x * _sin + _y * _cos;

		if( m_pixelSnap )
		{
			x = Mathf.RoundToInt( x );
			y = Mathf.RoundToInt( y );
		}

		return new Vector3( x, y, _centre.z );
	}

	/// <summary>
	/// World (engine-local) position, z rotation and scale a sprite is drawn with: its own
	/// position, rotation and scale inside the frame of its parent sprite or anchoring entity.
	/// </summary>
	private void getWorldTransform( int _id, out Vector3 _position, out float _rotation, out float _scale )
	{
		SpriteEngineSprite s = m_sprites[ _id ];

		Vector3 framePosition;
		float frameRotation;
		float frameScale;
		getParentFrame( _id, out framePosition, out frameRotation, out frameScale );

		_position = framePosition + rotateZ( s.position * frameScale, frameRotation );
		_rotation = frameRotation + s.rotation.z;
		_scale = frameScale * s.scale;
	}

	/// <summary>
	/// The frame a sprite's own transform is expressed in. A child sprite sits in its parent's
	/// frame, moved to the parent's position and turned and scaled by the parent's child values
	/// (not by the parent's own rotation and scale).
	/// </summary>
	private void getParentFrame( int _id, out Vector3 _position, out float _rotation, out float _scale )
	{
		SpriteEngineSprite s = m_sprites[ _id ];

		if( s.parentId >= 0 && s.parentId < m_sprites.Length && m_sprites[ s.parentId ].alive )
		{
			SpriteEngineSprite parent = m_sprites[ s.parentId ];

			Vector3 position;
			float rotation;
			float scale;
			getParentFrame( s.parentId, out position, out rotation, out scale );

			_position = position + rotateZ( parent.position * scale, rotation );
			_rotation = rotation + parent.childRotation;
			_scale = scale * parent.childScale;
			return;
		}

		_position = s.anchorPosition;
		_rotation = s.anchorRotation;
		_scale = s.anchorScale;
	}

	private static Vector3 rotateZ( Vector3 _v, float _degrees )
	{
		if( _degrees == 0f ) return _v;

		float cos = Mathf.Cos( _degrees * Mathf.Deg2Rad );
		float sin = Mathf.Sin( _degrees * Mathf.Deg2Rad );

		return new Vector3( _v.x * cos - _v.y * sin, _v.x * sin + _v.y * cos, _v.z );
	}

	// ********************************************************************
	// Links used by FontEngine and FEntityEngine
	// ********************************************************************

	internal bool isValid( int _id )
	{
		return _id >= 0 && _id < m_sprites.Length && m_sprites[ _id ].alive;
	}

	/// <summary>
	/// Makes _id a child of _parentId: its position becomes an offset from the parent, and the
	/// parent's colour, alpha and child scale/rotation pass on to it.
	/// </summary>
	internal void setSpriteParent( int _id, int _parentId )
	{
		if( !isValid( _id ) || !isValid( _parentId ) || _id == _parentId ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		if( s.parentId >= 0 )
			m_sprites[ s.parentId ].children.Remove( _id );

		s.parentId = _parentId;
		m_sprites[ _parentId ].children.Add( _id );
	}

	internal void anchorSprite( int _id, FEntityEngine _entityEngine, int _entityId )
	{
		if( !isValid( _id ) ) return;

		m_sprites[ _id ].anchorEngine = _entityEngine;
		m_sprites[ _id ].anchorEntity = _entityId;
	}

	internal bool isAnchoredTo( int _id, FEntityEngine _entityEngine, int _entityId )
	{
		return isValid( _id ) && m_sprites[ _id ].anchorEngine == _entityEngine && m_sprites[ _id ].anchorEntity == _entityId;
	}

	internal void setAnchorTransform( int _id, Vector3 _position, float _rotation, float _scale )
	{
		if( !isValid( _id ) ) return;

		SpriteEngineSprite s = m_sprites[ _id ];
		s.anchorPosition = _position;
		s.anchorRotation = _rotation;
		s.anchorScale = _scale;
	}

	// ********************************************************************
	// Helpers
	// ********************************************************************

	private int findFreeId()
	{
		int length = m_sprites.Length;

		for( int n = 0; n < length; n += 1 )
		{
			int id = ( m_nextId + n ) % length;
			if( !m_sprites[ id ].alive )
			{
				m_nextId = ( id + 1 ) % length;
				return id;
			}
		}

		return -1;
	}

	private void clearTweens( SpriteEngineSprite _sprite )
	{
		for( int i = 0; i < _sprite.tweenAmount; i += 1 )
		{
			m_tweenPool.free( _sprite.tweens[ i ].tweenId );
		}
		_sprite.tweenAmount = 0;
	}

	/// <summary>
	/// Eased progress (0..1 in, 0..1 at the ends out; back and elastic styles overshoot between).
	/// </summary>
	internal static float ease( TweenStyle _style, float _t )
	{
		switch( _style )
		{
			case TweenStyle.in_quad:
				return _t * _t;
			case TweenStyle.out_quad:
				return _t * ( 2f - _t );
			case TweenStyle.in_out_quad:
				return _t < 0.5f ? 2f * _t * _t : 1f - 2f * ( 1f - _t ) * ( 1f - _t );
			case TweenStyle.in_out_cubic:
				return _t < 0.5f ? 4f * _t * _t * _t : 1f - 4f * ( 1f - _t ) * ( 1f - _t ) * ( 1f - _t );
			case TweenStyle.out_bounce:
				return bounceOut( _t );
			case TweenStyle.ease_in_back:
				return _t * _t * ( ( BACK + 1f ) * _t - BACK );
			case TweenStyle.ease_out_back:
			{
				float u = _t - 1f;
				return u * u * ( ( BACK + 1f ) * u + BACK ) + 1f;
			}
			case TweenStyle.ease_in_out_back:
			{
				float s = BACK * 1.525f;
				if( _t < 0.5f )
				{
					float u = _t * 2f;
					return 0.5f * ( u * u * ( ( s + 1f ) * u - s ) );
				}
				float w = _t * 2f - 2f;
				return 0.5f * ( w * w * ( ( s + 1f ) * w + s ) + 2f );
			}
			case TweenStyle.out_elastic:
			{
				if( _t <= 0f ) return 0f;
				if( _t >= 1f ) return 1f;
				const float period = 0.3f;
				return (float)System.Math.Pow( 2.0, -10.0 * _t ) * Mathf.Sin( ( _t - period * 0.25f ) * ( 2f * 3.14159265f ) / period ) + 1f;
			}
			default:
				return _t;
		}
	}

	private const float BACK = 1.70158f;

	private static float bounceOut( float _t )
	{
		if( _t < 1f / 2.75f )
			return 7.5625f * _t * _t;

		if( _t < 2f / 2.75f )
		{
			_t -= 1.5f / 2.75f;
			return 7.5625f * _t * _t + 0.75f;
		}

		if( _t < 2.5f / 2.75f )
		{
			_t -= 2.25f / 2.75f;
			return 7.5625f * _t * _t + 0.9375f;
		}

		_t -= 2.625f / 2.75f;
		return 7.5625f * _t * _t + 0.984375f;
	}
}

/// <summary>
/// Timing of one running tween (sprite or entity): values, duration, delay and time passed.
/// </summary>
internal class SpriteEngineTween
{
	public TweenStyle style;
	public Vector3 from;
	public Vector3 to;
	public Vector3 last;
	public float duration;
	public float delay;
	public float elapsed;

	/// <summary>
	/// Moves time on; false while the delay has not passed yet, else the progress (0..1).
	/// </summary>
	public bool advance( float _deltaTime, out float _progress )
	{
		elapsed += _deltaTime;
		_progress = 0f;

		if( elapsed < delay ) return false;

		_progress = duration > 0f ? ( elapsed - delay ) / duration : 1f;
		if( _progress > 1f ) _progress = 1f;

		return true;
	}

	public Vector3 valueAt( float _progress )
	{
		float e = _progress >= 1f ? 1f : SpriteEngine.ease( style, _progress );
		return from + ( to - from ) * e;
	}
}

/// <summary>
/// Reusable store of tween timings; a tweenId indexes it.
/// </summary>
internal class SpriteEngineTweenPool
{
	private List<SpriteEngineTween> m_tweens = new List<SpriteEngineTween>();
	private Stack<int> m_free = new Stack<int>();

	public int allocate( TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay )
	{
		int id;
		if( m_free.Count > 0 )
		{
			id = m_free.Pop();
		}
		else
		{
			id = m_tweens.Count;
			m_tweens.Add( new SpriteEngineTween() );
		}

		SpriteEngineTween t = m_tweens[ id ];
		t.style = _style;
		t.from = _from;
		t.to = _to;
		t.last = _from;
		t.duration = _duration;
		t.delay = _delay;
		t.elapsed = 0f;

		return id;
	}

	public SpriteEngineTween get( int _id )
	{
		return m_tweens[ _id ];
	}

	public void free( int _id )
	{
		m_free.Push( _id );
	}
}
