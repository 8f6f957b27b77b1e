/*
 * Base for touchable menu buttons built on the shared entity and sprite engines. A subclass calls
 * setEntity to register one entity with a single button sprite, and the entity engine then routes
 * touch events back through handleTouch. Presses and roll-ins grow the entity, roll-outs shrink it
 * back, and a release calls the subclass's onButtonRelease and starts a cooldown. The isExiting,
 * isCoolingDown, isDisabled and disabledByDrag flags all gate touch handling. Teardown goes
 * through destroy, which tweens the button out before destroying the component; OnDestroy then
 * frees the entity and sprite ids.
 */
using System.Collections;
using UnityEngine;

public abstract class T2DButton : MonoBehaviour, T2DEntity, IEntityLogic
{
    public int entityId { get; set; }
    public FEntityEngine entityEngine { get; set; }
    protected SpriteEngine spriteEngine;

    //sprite id
    protected int buttonSpriteId = -1;

    //vars
    protected bool isExiting;
    /// <summary>
    /// While set, handleTouch ignores every event; onDragStart sets it and onDragEnd clears it.
    /// </summary>
    protected bool disabledByDrag = false;
    /// <summary>
    /// Seconds that activateCooldown holds isCoolingDown after each release; with the default 0,
    /// the flag is cleared as soon as the coroutine resumes.
    /// </summary>
    protected float cooldownTime = 0f;
    public bool isCoolingDown { get; protected set; }

    protected Vector3 position = Vector3.zero; 

    protected bool isDisabled = false;

    protected T2DSpriteFrame frame;

    protected Vector3 appliedScale = Vector3.one; 
    /// <summary>
    /// Resting scale that the bounce tweens return to; setScale and the tweenIn/OutBounce methods
    /// overwrite it, and the sized setEntity uses its x as the physical scale.
    /// </summary>
    protected Vector3 lastSetScale = Vector3.one; 

    protected abstract void onButtonRelease();

    public virtual void Awake()
    {
        isCoolingDown = false;

        entityEngine = T2D.entityEngine;
        spriteEngine = T2D.spriteEngine;
    }

    void onDragStart ()
    {
        disabledByDrag = true;
    }

    void onDragEnd( int _screen )
    {
        disabledByDrag = false;
    }

    public virtual void setPosition ( Vector3 _position )
    {
        position = _position;

        entityEngine.setEntityPosition( entityId, _position );
    }

    /// <summary>
    /// Registers the entity, makes this object its touch logic and attaches one sprite sized _width
    /// by _height. Visual scale starts at 0, so the button is invisible until a tween such as
    /// tweenIn grows it. The touch radius is half the frame width, whatever _width is: a 120-wide
    /// frame gives a radius of 60.
    /// </summary>
    public virtual void setEntity(T2DSpriteFrame _frame, int _height , int _width )
    {
        frame = _frame;

        entityId = entityEngine.addEntity();

        entityEngine.initEntityLogic( entityId, this );
        buttonSpriteId = entityEngine.createEntitySprite( entityId, spriteEngine, Vector3.zero, frame );
        spriteEngine.setSpriteOrder( buttonSpriteId, (int)SpriteGUIOrder.Menu_Button, false );
        spriteEngine.setSpriteDimensions( buttonSpriteId, _width, _height );

        entityEngine.addEntitySprite( entityId, buttonSpriteId, spriteEngine );
        entityEngine.setEntityVisualScale( entityId, 0f );
        entityEngine.setEntityPhysicalScale( entityId, lastSetScale.x );
        entityEngine.setEntityTouchCircle( entityId, frame.width * .5f, true );
    }

    public virtual void setEntity ( T2DSpriteFrame _frame )
    {
        frame = _frame;

        entityId = entityEngine.addEntity();
        entityEngine.initEntityLogic( entityId, this );
        buttonSpriteId = entityEngine.createEntitySprite( entityId, spriteEngine, Vector3.zero, frame );
        spriteEngine.setSpriteOrder( buttonSpriteId, (int)SpriteGUIOrder.Menu_Button, false );
        entityEngine.addEntitySprite( entityId, buttonSpriteId, spriteEngine );
        entityEngine.setEntityVisualScale( entityId, 0f );
        entityEngine.setEntityPhysicalScale( entityId, 1f );
        entityEngine.setEntityTouchCircle( entityId, frame.width * .5f, true );
    }

    /// <summary>
    /// Swaps the graphic: the old sprite is removed and a sprite from frame number _frame is
    /// attached to the same entity, so only buttonSpriteId changes.
    /// </summary>
    public virtual void switchSprite ( int _frame, int _width , int _height )
    {
        T2DSpriteFrame newFrame = T2DSpriteFrames.getFrame( _frame );

        spriteEngine.removeSprite( buttonSpriteId );

        buttonSpriteId = entityEngine.createEntitySprite( entityId, spriteEngine, Vector3.zero, newFrame );
        spriteEngine.setSpriteDimensions( buttonSpriteId, _width, _height );
        spriteEngine.setSpriteOrder( buttonSpriteId, (int)SpriteGUIOrder.Menu_Button, false );
        entityEngine.addEntitySprite( entityId, buttonSpriteId, spriteEngine );
    }

    public virtual void setRotation ( Vector3 _rotation )
    {
        entityEngine.setEntityRotation( entityId, _rotation );
    }

    /// <summary>
    /// Both fields are written so later bounces settle at this scale; only the x component reaches
    /// the engine, so scaling is uniform.
    /// </summary>
    public virtual void setScale ( Vector3 _scale )
    {
        lastSetScale = _scale;
        appliedScale = _scale;
        
        entityEngine.setEntityVisualScale( entityId, appliedScale.x );
        entityEngine.setEntityPhysicalScale( entityId, appliedScale.x );
    }

    public virtual void setColor ( Color _c )
    {
        entityEngine.setEntityColor( entityId, _c, true );
    }

    /// <summary>
    /// The touch rectangle is the sprite's scaled width times _widthMultiplier by its unscaled
    /// height; a scaled width of 80 with multiplier 2 gives 160.
    /// </summary>
    public virtual void setWideTouchArea ( float _widthMultiplier )
    {
        entityEngine.setEntityTouchRect( entityId,new Vector2(spriteEngine.m_sprites[ buttonSpriteId ].getScaledWidth() * _widthMultiplier, spriteEngine.m_sprites[ buttonSpriteId ].height ) ,true);
    }

    /// <summary>
    /// Scales both sides from the sprite's scaled size: 100 by 50 with 1.5 becomes 150 by 75.
    /// </summary>
    public virtual void setTouchMultiplier ( float _multiplier )
    {
        entityEngine.setEntityTouchRect( entityId,new Vector2(spriteEngine.m_sprites[ buttonSpriteId ].getScaledWidth() * _multiplier, spriteEngine.m_sprites[ buttonSpriteId ].getScaledHeight() * _multiplier  ) ,true);
    }
    public virtual void setTouchMultiplier ( float _multiplierX, float _multiplierY )
    {
        entityEngine.setEntityTouchRect( entityId,new Vector2(spriteEngine.m_sprites[ buttonSpriteId ].getScaledWidth() * _multiplierX, spriteEngine.m_sprites[ buttonSpriteId ].getScaledHeight() * _multiplierY  ) ,true);
    }

    public virtual void setTouchRectangleSize ( Vector2 _rectangleSize )
    {
        entityEngine.setEntityTouchRect( entityId,_rectangleSize,true);
    }

    public virtual void setCooldownTime ( float _cooldownTime )
    {
        cooldownTime = _cooldownTime;
    }

    /// <summary>
    /// Disabling tints the entity 0.3 grey and enabling sets 0.5 grey; handleTouch ignores input
    /// while isDisabled is set.
    /// </summary>
    public virtual void setDisabled ( bool _isDisabled )
    {
        isDisabled = _isDisabled;

        if ( isDisabled )
            entityEngine.setEntityColor( entityId, new Color( 0.3f, 0.3f, 0.3f, 1f ), true );
        else
            entityEngine.setEntityColor( entityId, new Color( 0.5f, 0.5f, 0.5f, 1f ), true );
    }

    /// <summary>
    /// Started after each release; while isCoolingDown is true, handleTouch drops every event,
    /// which blocks repeat releases for cooldownTime seconds.
    /// </summary>
    public virtual IEnumerator activateCooldown()
    {
        isCoolingDown = true;
        yield return new WaitForSeconds( cooldownTime );
        isCoolingDown = false;
    }

    public virtual void destroy ()
    {
        // Coroutines cannot start on an inactive GameObject, so an inactive button skips the
        // tween-out and is destroyed at once.
        if ( gameObject.activeSelf )
            StartCoroutine( destroyCoroutine() );
        else
            Destroy( this );
    }

    protected virtual IEnumerator destroyCoroutine()
    {
        tweenOut();

        // The 0.1-second wait matches the tweenOut duration, so the shrink finishes before
        // OnDestroy frees the entity and sprite.
        yield return new WaitForSeconds( 0.1f );

        Destroy( this );
    }

    public virtual void OnDestroy ()
    {
        // Each id is reset to -1 after removal, and these checks skip ids already cleared, so a
        // second call removes nothing.
        if ( entityId != -1 )
        {
            entityEngine.removeEntity( entityId );
            entityId = -1;
        }
        if ( buttonSpriteId != -1 )
        {
            spriteEngine.removeSprite( buttonSpriteId );
            buttonSpriteId = -1;
        }
    }

    public virtual void handleTouch( TouchEventType _type, bool _started, int _touchId )
    {
        // Any of these flags swallows the event, including the release that would call
        // onButtonRelease.
        if ( isExiting || isCoolingDown || isDisabled || disabledByDrag )
        {
            return;
        }
        switch ( _type )
        {
            case TouchEventType.press:
                // Press grows the button whatever _started is; the other cases act only when
                // _started is true.
                entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one * 1.1f, 0.25f, 0 );

                break;
            case TouchEventType.rollIn:
                if ( _started )
                    entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one * 1.1f, 0.25f, 0 );
                break;
            case TouchEventType.releaseOutside:
            case TouchEventType.rollOut:
                if ( _started )
                    entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0 );
                break;
            case TouchEventType.release:
                if ( _started )
                {
                    onButtonRelease();
                    StartCoroutine( activateCooldown() );
                }
                break;
        }
    }

    public virtual void tweenIn()
    {
        entityEngine.removeEntityTweens( entityId );
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.linear, Vector3.zero , Vector3.one , 0.1f, 0 );
    }

    public virtual void tweenOut()
    {
        // Set before the shrink, so handleTouch ignores touches from here on; nothing in this
        // class clears it.
        isExiting = true;
        entityEngine.removeEntityTweens( entityId );
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.linear, entityScale(), Vector3.zero, 0.1f, 0 );
    }

    public virtual void tweenInBounce ()
    {
        lastSetScale = new Vector3 ( 1f, 1f, 1f );

        entityEngine.removeEntityTweens( entityId );
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_quad, Vector3.zero, lastSetScale, 0.25f, 0 );
    }

    public virtual void tweenInBounceV2 ()
    {
        lastSetScale = new Vector3 ( 1f, 1f, 1f );

        entityEngine.removeEntityTweens( entityId );
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, Vector3.zero, lastSetScale, 0.45f, 0 );
    }

    public virtual void tweenOutBounce ()
    {
        // Marks the button as exiting like tweenOut does, but tweens to scale 1 over 0.25 seconds
        // instead of to zero.
        isExiting = true;
        lastSetScale = new Vector3 ( 1f, 1f, 1f );

        entityEngine.removeEntityTweens( entityId );
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.in_out_cubic, entityScale(), lastSetScale, 0.25f, 0 );
    }
    
    /// <summary>
    /// Reads the entity's current visual scale, so tweens start from the button's present size;
    /// without visual data it returns a zero vector.
    /// </summary>
    protected virtual Vector3 entityScale()
    {
        float scaleUniform = 0;
        FEntity entity = entityEngine.m_entities[ entityId ];
        
        if ( entity.hasVisualData )
            scaleUniform = entity.visualData.scale;
        
        return new Vector3( scaleUniform, scaleUniform, scaleUniform );
    }

    public virtual void pulseOut ( int pulseCount , float delayBetweenPulses)
    {
        // One coroutine per pulse with staggered delays: 3 pulses 0.2 seconds apart start at 0,
        // 0.2 and 0.4 seconds.
        for ( int i = 0 ; i < pulseCount ; i++ )
            StartCoroutine( pulseOutCoroutine( i * delayBetweenPulses ) );
    }

    protected virtual IEnumerator pulseOutCoroutine( float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // Each pulse is a separate sprite at the cached position, not attached to the entity, that
        // grows from 1 to 2 while fading to alpha 0 over 0.25 seconds.
        int pulseSpriteId = spriteEngine.addSprite( position, frame );

        spriteEngine.addTweenToSprite( pulseSpriteId , TweenProperty.scale, TweenStyle.out_quad, Vector3.one, new Vector3( 2f, 2f, 2f), 0.25f, 0f, true );
        spriteEngine.addTweenToSprite( pulseSpriteId , TweenProperty.alpha , TweenStyle.linear, Vector3.one , Vector3.zero , 0.25f , 0 );
    }

    public virtual void Bounce ()
    {
        StartCoroutine( bounceCoroutine() );
    }

    private IEnumerator bounceCoroutine ()
    {
        // Overshoots to 1.5 times the resting scale, waits out the 0.35-second tween, then settles
        // back to lastSetScale in 0.1 seconds.
        entityEngine.addEntityTween( entityId, TweenProperty.scale , TweenStyle.out_bounce , entityScale(), lastSetScale * 1.5f , 0.35f , 0f );

        yield return new WaitForSeconds ( 0.35f );

        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.linear, entityScale(), lastSetScale, 0.1f, 0 );
    }
}
