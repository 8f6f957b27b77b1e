using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Light 2D entities (m_entities, indexed by entity id). An entity has a position, rotation, a
/// visual scale (drawn size of its anchored sprites), a physical scale (size of its touch shape)
/// and a colour; its anchored sprites follow it. With a logic object and a touch circle or
/// rectangle it receives TouchManager2D's touches through IEntityLogic.handleTouch.
/// Id 0 is never handed out: BasicEntity's id starts at 0 and ControllerButton and
/// ControllerJoystick remove their entity before making the first one, and T2DButton setters run
/// before setEntity use id 0; all of these then do nothing.
/// </summary>
public class FEntityEngine
{
	public FEntity[] m_entities;
	public Camera m_camera;

	private int m_nextId = 1;

	// Creation number of each entity: later entities are tested for touches first.
	private int[] m_serials;
	private int m_serialCounter = 0;
	private bool[] m_touchIsRect;

	private SpriteEngineTweenPool m_tweenPool = new SpriteEngineTweenPool();

	private List<int> m_touchOrder = new List<int>();
	private TouchStruct[] m_lastTouches = new TouchStruct[ 0 ];
	private int m_lastTouchAmount = 0;

	/// <summary>
	/// cameraReference maps entity positions to screen pixels for the touch tests; the layer is
	/// not needed (entities have no game objects of their own).
	/// </summary>
	public FEntityEngine( int maxEntityAmount, Camera cameraReference, int layer )
	{
		m_camera = cameraReference;

		m_entities = new FEntity[ maxEntityAmount ];
		m_serials = new int[ maxEntityAmount ];
		m_touchIsRect = new bool[ maxEntityAmount ];
	}

	// ********************************************************************
	// Entities
	// ********************************************************************

	/// <summary>
	/// Returns the new entity's id, or -1 when all are in use. It starts at the origin with visual
	/// and physical scale 1, the neutral colour, and no touch shape.
	/// </summary>
	public int addEntity()
	{
		int id = findFreeId();

		if( id < 0 )
		{
			Debug.LogWarning( "FEntityEngine: all " + ( m_entities.Length - 1 ) + " entities are in use" );
			return -1;
		}

		FEntity e = new FEntity();
		e.alive = true;
		e.position = Vector3.zero;
		e.rotation = Vector3.zero;
		e.scale = 1f;
		e.zValue = 0f;

		e.visualData.scale = 1f;
		e.visualData.color = SpriteEngine.NEUTRAL_COLOR;
		e.visualData.anchorCount = 0;
		e.visualData.anchorList = new FEntityAnchorSprite[ 4 ];
		e.hasVisualData = true;

		e.touchData.fingerId = -1;
		e.hasTouchData = false;

		e.tweens = new FEntityTween[ 4 ];
		e.tweenAmount = 0;

		m_entities[ id ] = e;
		m_serialCounter += 1;
		m_serials[ id ] = m_serialCounter;
		m_touchIsRect[ id ] = false;

		return id;
	}

	/// <summary>
	/// Removes the entity, its tweens and the sprites still anchored to it. Ids not in use are
	/// ignored.
	/// </summary>
	public void removeEntity( int _id )
	{
		if( !isValid( _id ) ) return;

		clearTweens( _id );

		FVisualData visual = m_entities[ _id ].visualData;
		m_entities[ _id ] = new FEntity();

		for( int i = 0; i < visual.anchorCount; i += 1 )
		{
			FEntityAnchorSprite anchor = visual.anchorList[ i ];
			if( anchor.engine != null && anchor.engine.isAnchoredTo( anchor.anchorId, this, _id ) )
			{
				anchor.engine.removeSprite( anchor.anchorId );
			}
		}
	}

	public void initEntityLogic( int _id, IEntityLogic _logic )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].logicObject = _logic;
		m_entities[ _id ].hasLogicObject = _logic != null;

		if( _logic != null )
		{
			_logic.entityId = _id;
			_logic.entityEngine = this;
		}
	}

	/// <summary>
	/// Anchors an existing sprite: its position becomes an offset from the entity, and it follows
	/// the entity's position, z rotation, visual scale and colour. A sprite already anchored here
	/// is left as it is.
	/// </summary>
	public void addEntitySprite( int _id, int _spriteId, SpriteEngine _spriteEngine )
	{
		if( !isValid( _id ) || _spriteEngine == null || !_spriteEngine.isValid( _spriteId ) ) return;

		if( _spriteEngine.isAnchoredTo( _spriteId, this, _id ) ) return;

		FEntityAnchorSprite anchor;
		anchor.anchorId = _spriteId;
		anchor.engine = _spriteEngine;

		int count = m_entities[ _id ].visualData.anchorCount;
		if( count >= m_entities[ _id ].visualData.anchorList.Length )
		{
			FEntityAnchorSprite[] bigger = new FEntityAnchorSprite[ count * 2 ];
			System.Array.Copy( m_entities[ _id ].visualData.anchorList, bigger, count );
			m_entities[ _id ].visualData.anchorList = bigger;
		}

		m_entities[ _id ].visualData.anchorList[ count ] = anchor;
		m_entities[ _id ].visualData.anchorCount = count + 1;

		_spriteEngine.anchorSprite( _spriteId, this, _id );
	}

	/// <summary>
	/// Adds a sprite at _offset from the entity and anchors it; returns its id (-1 if none).
	/// </summary>
	public int createEntitySprite( int _id, SpriteEngine _spriteEngine, Vector3 _offset, T2DSpriteFrame _frame )
	{
		if( !isValid( _id ) || _spriteEngine == null ) return -1;

		int spriteId = _spriteEngine.addSprite( _offset, _frame );
		if( spriteId < 0 ) return -1;

		addEntitySprite( _id, spriteId, _spriteEngine );
		return spriteId;
	}

	public void setEntityPosition( int _id, Vector3 _position )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].position = _position;
		m_entities[ _id ].zValue = _position.z;
	}

	public void setEntityRotation( int _id, Vector3 _rotation )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].rotation = _rotation;
	}

	/// <summary>
	/// Scale of the anchored sprites as drawn; the touch shape keeps the physical scale.
	/// </summary>
	public void setEntityVisualScale( int _id, float _scale )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].visualData.scale = _scale;
	}

	/// <summary>
	/// Scale of the touch circle or rectangle.
	/// </summary>
	public void setEntityPhysicalScale( int _id, float _scale )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].scale = _scale;
	}

	/// <summary>
	/// Colours the anchored sprites; with _setAlpha false their alpha values are kept.
	/// </summary>
	public void setEntityColor( int _id, Color _color, bool _setAlpha )
	{
		if( !isValid( _id ) ) return;

		Color c = _color;
		if( !_setAlpha )
			c.a = m_entities[ _id ].visualData.color.a;
		m_entities[ _id ].visualData.color = c;

		FVisualData visual = m_entities[ _id ].visualData;
		for( int i = 0; i < visual.anchorCount; i += 1 )
		{
			FEntityAnchorSprite anchor = visual.anchorList[ i ];
			if( anchor.engine != null && anchor.engine.isAnchoredTo( anchor.anchorId, this, _id ) )
			{
				anchor.engine.setSpriteColor( anchor.anchorId, _color, _setAlpha );
			}
		}
	}

	/// <summary>
	/// Touch circle of the given radius (world units, times the physical scale) around the
	/// entity's position. _consumeTouches marks the touches the entity handles as consumed, so
	/// that entities tested later do not get them.
	/// </summary>
	public void setEntityTouchCircle( int _id, float _radius, bool _consumeTouches )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].touchData.oldRadius = m_entities[ _id ].touchData.radius;
		m_entities[ _id ].touchData.radius = _radius;
		m_entities[ _id ].touchData.consumeTouches = _consumeTouches;
		m_entities[ _id ].hasTouchData = true;
		m_touchIsRect[ _id ] = false;
	}

	/// <summary>
	/// Touch rectangle of the given full size (world units, times the physical scale) centred on
	/// the entity's position.
	/// </summary>
	public void setEntityTouchRect( int _id, Vector2 _dimensions, bool _consumeTouches )
	{
		if( !isValid( _id ) ) return;

		m_entities[ _id ].touchData.dimensions = _dimensions;
		m_entities[ _id ].touchData.consumeTouches = _consumeTouches;
		m_entities[ _id ].hasTouchData = true;
		m_touchIsRect[ _id ] = true;
	}

	// ********************************************************************
	// Tweens
	// ********************************************************************

	/// <summary>
	/// Tweens like SpriteEngine.addTweenToSprite: position, additivePosition, the scale
	/// properties (visual scale, x component), rgb, alpha and the rotation properties.
	/// </summary>
	public void addEntityTween( int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay )
	{
		if( !isValid( _id ) ) return;

		FEntityTween tween;
		tween.tweenId = m_tweenPool.allocate( _style, _from, _to, _duration, _delay );
		tween.property = _property;

		int amount = m_entities[ _id ].tweenAmount;
		if( amount >= m_entities[ _id ].tweens.Length )
		{
			FEntityTween[] bigger = new FEntityTween[ amount * 2 ];
			System.Array.Copy( m_entities[ _id ].tweens, bigger, amount );
			m_entities[ _id ].tweens = bigger;
		}

		m_entities[ _id ].tweens[ amount ] = tween;
		m_entities[ _id ].tweenAmount = amount + 1;
	}

	/// <summary>
	/// Stops the entity's tweens where they are.
	/// </summary>
	public void removeEntityTweens( int _id )
	{
		if( !isValid( _id ) ) return;

		clearTweens( _id );
	}

	// ********************************************************************
	// Update
	// ********************************************************************

	/// <summary>
	/// Runs the tweens, hands this frame's touches to the touchable entities, then moves the
	/// anchored sprites to their entities.
	/// </summary>
	public void update()
	{
		float deltaTime = Time.deltaTime;

		for( int id = 1; id < m_entities.Length; id += 1 )
		{
			if( m_entities[ id ].alive && m_entities[ id ].tweenAmount > 0 )
			{
				runTweens( id, deltaTime );
			}
		}

		handleTouches();

		for( int id = 1; id < m_entities.Length; id += 1 )
		{
			if( m_entities[ id ].alive )
			{
				syncSprites( id );
			}
		}
	}

	private void runTweens( int _id, float _deltaTime )
	{
		int i = 0;

		while( isValid( _id ) && i < m_entities[ _id ].tweenAmount )
		{
			FEntityTween tween = m_entities[ _id ].tweens[ i ];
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
				m_tweenPool.free( tween.tweenId );

				FEntityTween[] tweens = m_entities[ _id ].tweens;
				int amount = m_entities[ _id ].tweenAmount;
				for( int k = i + 1; k < amount; k += 1 )
				{
					tweens[ k - 1 ] = tweens[ k ];
				}
				m_entities[ _id ].tweenAmount = amount - 1;
			}
			else
			{
				i += 1;
			}
		}
	}

	private void applyTween( int _id, TweenProperty _property, SpriteEngineTween _timing, Vector3 _value )
	{
		switch( _property )
		{
			case TweenProperty.position:
				m_entities[ _id ].position = _value;
				break;
			case TweenProperty.additivePosition:
				m_entities[ _id ].position += _value - _timing.last;
				_timing.last = _value;
				break;
			case TweenProperty.scale:
			case TweenProperty.child_scale:
			case TweenProperty.child_and_local_scale:
				m_entities[ _id ].visualData.scale = _value.x;
				break;
			case TweenProperty.rgb:
				setEntityColor( _id, new Color( _value.x, _value.y, _value.z, 1f ), false );
				break;
			case TweenProperty.alpha:
			{
				Color c = m_entities[ _id ].visualData.color;
				c.a = _value.x;
				setEntityColor( _id, c, true );
				break;
			}
			case TweenProperty.local_rot:
			case TweenProperty.child_rot:
			case TweenProperty.child_and_local_rot:
				m_entities[ _id ].rotation = _value;
				break;
		}
	}

	/// <summary>
	/// Moves the anchored sprites to the entity and forgets anchors whose sprite was removed or
	/// now belongs to something else.
	/// </summary>
	private void syncSprites( int _id )
	{
		FEntityAnchorSprite[] anchors = m_entities[ _id ].visualData.anchorList;
		int count = m_entities[ _id ].visualData.anchorCount;
		if( anchors == null ) return;

		Vector3 position = m_entities[ _id ].position;
		float rotation = m_entities[ _id ].rotation.z;
		float scale = m_entities[ _id ].visualData.scale;

		int kept = 0;
		for( int i = 0; i < count; i += 1 )
		{
			FEntityAnchorSprite anchor = anchors[ i ];
			if( anchor.engine == null || !anchor.engine.isAnchoredTo( anchor.anchorId, this, _id ) )
				continue;

			anchor.engine.setAnchorTransform( anchor.anchorId, position, rotation, scale );
			anchors[ kept ] = anchor;
			kept += 1;
		}

		m_entities[ _id ].visualData.anchorCount = kept;
	}

	// ********************************************************************
	// Touches
	// ********************************************************************

	/// <summary>
	/// The entity's position in screen pixels (origin bottom left), through m_camera.
	/// </summary>
	public Vector2 getEntityScreenPosition( int _id )
	{
		if( !isValid( _id ) ) return Vector2.zero;

		Vector3 position = m_entities[ _id ].position;

		if( m_camera == null )
			return new Vector2( position.x + Screen.width * 0.5f, position.y + Screen.height * 0.5f );

		Vector3 screen = m_camera.WorldToScreenPoint( position );
		return new Vector2( screen.x, screen.y );
	}

	/// <summary>
	/// Size of the entity's touch shape in screen pixels: the rectangle's width and height, or the
	/// circle's diameter in both; zero without a touch shape.
	/// </summary>
	public Vector2 getEntityTouchScreenSize( int _id )
	{
		if( !isValid( _id ) || !m_entities[ _id ].hasTouchData ) return Vector2.zero;

		float pixels = m_entities[ _id ].scale * getPixelsPerUnit( m_entities[ _id ].position );

		if( m_touchIsRect[ _id ] )
			return m_entities[ _id ].touchData.dimensions * pixels;

		float diameter = m_entities[ _id ].touchData.radius * 2f * pixels;
		return new Vector2( diameter, diameter );
	}

	private float getPixelsPerUnit( Vector3 _position )
	{
		if( m_camera == null ) return 1f;

		Vector3 a = m_camera.WorldToScreenPoint( _position );
		Vector3 b = m_camera.WorldToScreenPoint( _position + Vector3.right );

		return new Vector2( b.x - a.x, b.y - a.y ).magnitude;
	}

	private bool isInside( int _id, int _touchId )
	{
		Vector2 centre = getEntityScreenPosition( _id );
		Vector2 size = getEntityTouchScreenSize( _id );

		if( m_touchIsRect[ _id ] )
			return TouchManager2D.isTouchInside( _touchId, centre, size );

		return TouchManager2D.isTouchInside( _touchId, centre, size.x * 0.5f );
	}

	/// <summary>
	/// Each touch goes to the entities in turn: those that consume touches first, later-made ones
	/// before earlier ones. A touch beginning inside an entity presses it and is tracked by it
	/// until it ends (release inside, releaseOutside outside), with rollOut/rollIn when it leaves
	/// and comes back and move while it moves. A touch that began elsewhere and moves in gets
	/// rollIn/rollOut/release with touchStartedFromInside false. A consumed touch starts no new
	/// contact, but the entity already tracking it keeps getting its events.
	/// </summary>
	private void handleTouches()
	{
		int touchAmount = TouchManager2D.touchAmount;

		// TouchManager2D is not updated while Lantalin.updateTouches is off: the same touches
		// would come again, so an unchanged set is handled only once.
		if( touchAmount > 0 && isSameAsLastTouches( touchAmount ) ) return;
		rememberTouches( touchAmount );

		m_touchOrder.Clear();
		bool anyContact = false;
		for( int id = 1; id < m_entities.Length; id += 1 )
		{
			if( !m_entities[ id ].alive ) continue;

			if( m_entities[ id ].hasTouchData && m_entities[ id ].hasLogicObject )
				m_touchOrder.Add( id );

			if( m_entities[ id ].touchData.fingerId >= 0 )
				anyContact = true;
		}

		if( touchAmount == 0 && !anyContact ) return;

		m_touchOrder.Sort( compareTouchOrder );

		int count = m_touchOrder.Count;
		List<int> order = m_touchOrder;
		int[] serials = new int[ count ];
		for( int n = 0; n < count; n += 1 )
		{
			serials[ n ] = m_serials[ order[ n ] ];
		}

		for( int i = 0; i < touchAmount; i += 1 )
		{
			for( int n = 0; n < count; n += 1 )
			{
				int id = order[ n ];
				// A handler may have removed the entity (and its id may be in use again).
				if( !isValid( id ) || m_serials[ id ] != serials[ n ] ) continue;

				handleTouch( id, i );
			}
		}

		// Contacts whose finger is gone without an end (lost touch) end outside.
		for( int n = 0; n < count; n += 1 )
		{
			int id = order[ n ];
			if( !isValid( id ) || m_serials[ id ] != serials[ n ] ) continue;

			int fingerId = m_entities[ id ].touchData.fingerId;
			if( fingerId < 0 || TouchManager2D.getTouchIdWithFingerId( fingerId ) >= 0 ) continue;

			bool started = m_entities[ id ].touchData.contactStartedInside;
			endContact( id );
			m_entities[ id ].logicObject.handleTouch( TouchEventType.releaseOutside, started, -1 );
		}
	}

	private void handleTouch( int _id, int _touchId )
	{
		TouchStruct touch = TouchManager2D.touches[ _touchId ];
		bool inside = isInside( _id, _touchId );
		bool consume = m_entities[ _id ].touchData.consumeTouches;
		bool tracked = m_entities[ _id ].touchData.fingerId >= 0 && m_entities[ _id ].touchData.fingerId == touch.fingerId;
		bool free = m_entities[ _id ].touchData.fingerId < 0;
		IEntityLogic logic = m_entities[ _id ].logicObject;

		switch( touch.phase )
		{
			case TouchPhase.Began:
			{
				if( tracked )
				{
					// The finger began again without an end seen: the old contact is dropped.
					endContact( _id );
					free = true;
				}

				if( inside && free && !touch.wasConsumed )
				{
					startContact( _id, touch.fingerId, true );
					if( consume ) TouchManager2D.touches[ _touchId ].wasConsumed = true;

					logic.handleTouch( TouchEventType.press, true, _touchId );
				}
				break;
			}

			case TouchPhase.Moved:
			case TouchPhase.Stationary:
			{
				if( tracked )
				{
					bool started = m_entities[ _id ].touchData.contactStartedInside;
					bool wasInside = m_entities[ _id ].touchData.wasInside;
					if( consume ) TouchManager2D.touches[ _touchId ].wasConsumed = true;

					if( inside && !wasInside )
					{
						m_entities[ _id ].touchData.wasInside = true;
						logic.handleTouch( TouchEventType.rollIn, started, _touchId );
					}
					else if( !inside && wasInside )
					{
						m_entities[ _id ].touchData.wasInside = false;
						// A touch that did not begin here is only followed while it is inside.
						if( !started ) endContact( _id );
						logic.handleTouch( TouchEventType.rollOut, started, _touchId );
					}

					if( started && touch.phase == TouchPhase.Moved && isValid( _id ) && m_entities[ _id ].logicObject == logic )
					{
						logic.handleTouch( TouchEventType.move, true, _touchId );
					}
				}
				else if( inside && free && !touch.wasConsumed && touch.phase == TouchPhase.Moved )
				{
					startContact( _id, touch.fingerId, false );
					if( consume ) TouchManager2D.touches[ _touchId ].wasConsumed = true;

					logic.handleTouch( TouchEventType.rollIn, false, _touchId );
				}
				break;
			}

			default:
			{
				// Ended or Canceled.
				if( tracked )
				{
					bool started = m_entities[ _id ].touchData.contactStartedInside;
					endContact( _id );
					if( consume ) TouchManager2D.touches[ _touchId ].wasConsumed = true;

					logic.handleTouch( inside ? TouchEventType.release : TouchEventType.releaseOutside, started, _touchId );
				}
				break;
			}
		}
	}

	private void startContact( int _id, int _fingerId, bool _startedInside )
	{
		m_entities[ _id ].touchData.fingerId = _fingerId;
		m_entities[ _id ].touchData.contactStartedInside = _startedInside;
		m_entities[ _id ].touchData.wasInside = true;
	}

	private void endContact( int _id )
	{
		m_entities[ _id ].touchData.fingerId = -1;
		m_entities[ _id ].touchData.contactStartedInside = false;
		m_entities[ _id ].touchData.wasInside = false;
	}

	private int compareTouchOrder( int _a, int _b )
	{
		bool consumeA = m_entities[ _a ].touchData.consumeTouches;
		bool consumeB = m_entities[ _b ].touchData.consumeTouches;

		if( consumeA != consumeB )
			return consumeA ? -1 : 1;

		int serialA = m_serials[ _a ];
		int serialB = m_serials[ _b ];

		return serialA > serialB ? -1 : ( serialA < serialB ? 1 : 0 );
	}

	private bool isSameAsLastTouches( int _touchAmount )
	{
		if( _touchAmount != m_lastTouchAmount ) return false;

		for( int i = 0; i < _touchAmount; i += 1 )
		{
			TouchStruct a = TouchManager2D.touches[ i ];
			TouchStruct b = m_lastTouches[ i ];

			if( a.fingerId != b.fingerId || a.phase != b.phase
				|| a.position.x != b.position.x || a.position.y != b.position.y
				|| a.deltaPosition.x != b.deltaPosition.x || a.deltaPosition.y != b.deltaPosition.y )
				return false;
		}

		return true;
	}

	private void rememberTouches( int _touchAmount )
	{
		if( m_lastTouches.Length < _touchAmount )
			m_lastTouches = new TouchStruct[ _touchAmount ];

		for( int i = 0; i < _touchAmount; i += 1 )
		{
			m_lastTouches[ i ] = TouchManager2D.touches[ i ];
		}

		m_lastTouchAmount = _touchAmount;
	}

	// ********************************************************************
	// Helpers
	// ********************************************************************

	private bool isValid( int _id )
	{
		return _id > 0 && _id < m_entities.Length && m_entities[ _id ].alive;
	}

	private int findFreeId()
	{
		int length = m_entities.Length;

		// Slot 0 stays unused (see the class comment).
		for( int n = 0; n < length - 1; n += 1 )
		{
			int id = 1 + ( m_nextId - 1 + n ) % ( length - 1 );
			if( !m_entities[ id ].alive )
			{
				m_nextId = 1 + id % ( length - 1 );
				return id;
			}
		}

		return -1;
	}

	private void clearTweens( int _id )
	{
		for( int i = 0; i < m_entities[ _id ].tweenAmount; i += 1 )
		{
			m_tweenPool.free( m_entities[ _id ].tweens[ i ].tweenId );
		}
		m_entities[ _id ].tweenAmount = 0;
	}
}
