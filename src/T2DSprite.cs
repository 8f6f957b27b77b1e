/*
 * Component that wraps one SpriteEngine sprite with position, rotation and size helpers plus
 * ready-made scale, alpha and position tweens. createEntity must run after Awake has fetched the
 * engine and before the other calls, since most methods index the sprite by spriteID. destroy
 * frees the sprite and resets the id to -1.
 */
using UnityEngine;

public class T2DSprite : MonoBehaviour, T2DEntity
{
    protected SpriteEngine spriteEngine;
    protected T2DSpriteFrame spriteFrame;
    protected int spriteID = -1;
    protected Vector3 position = Vector3.zero;
    protected Vector3 rotation = Vector3.zero;
    /// <summary>
    /// Target size for scaleIn, scaleOut and the bounce tweens; set it with setFullScale before
    /// calling them.
    /// </summary>
    Vector3 fullScale = Vector3.one;


	public T2DSprite() {
	}

    public void Awake()
    {
        spriteEngine = T2D.spriteEngine;    
    }

    public void createEntity ( T2DSpriteFrame _spriteFrame , Vector3 _position, float _rotation, int _spriteOrder )
    {
        spriteFrame = _spriteFrame;
        // The sprite is added at the origin and then moved through setPosition, so the cached
        // position field matches it.
        spriteID = spriteEngine.addSprite( Vector3.zero, spriteFrame );

        spriteEngine.setSpriteOrder( spriteID, _spriteOrder, false );

        setPosition( _position );
        setRotation( _rotation );
    }
    
    public void setDimensions ( int _width, int _height )
    {
        spriteEngine.setSpriteDimensions( spriteID , _width , _height );
    }

    /// <summary>
    /// Writes the scale field directly, with no tween.
    /// </summary>
    public void setScale ( float _newScale )
    {
        spriteEngine.m_sprites[ spriteID ].scale = _newScale;
    }

    /// <summary>
    /// The scaled size is cut to an int: width 101 at scale 0.5 gives 50, while getRawWidth returns
    /// 50.5.
    /// </summary>
    public int getWidth()
    {
        return (int)( spriteEngine.m_sprites[ spriteID ].width * spriteEngine.m_sprites[ spriteID ].scale );
    }

    public int getHeight()
    {
        return (int)( spriteEngine.m_sprites[ spriteID ].height * spriteEngine.m_sprites[ spriteID ].scale );
    }

    public float getRawWidth()
    {
        return spriteEngine.m_sprites[ spriteID ].width * spriteEngine.m_sprites[ spriteID ].scale;
    }

    public float getRawHeight()
    {
        return spriteEngine.m_sprites[ spriteID ].height * spriteEngine.m_sprites[ spriteID ].scale;
    }

    public void setFullScale ( Vector3 _fullScale )
    {
        this.fullScale = _fullScale;
    }

    public void setPosition ( Vector3 _position )
    {
        position = _position;
        spriteEngine.setSpritePosition( spriteID, position, false );
    }

    public void setRotation ( float _rotation )
    {
        rotation.z = _rotation;
        spriteEngine.setSpriteRotation( spriteID, rotation );
    }

    public virtual void scaleIn()
    {
        spriteEngine.removeTweens( spriteID );
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.scale, TweenStyle.out_elastic, Vector3.zero , fullScale , 1 , 0 );
    }

    public virtual void scaleOut()
    {
        spriteEngine.removeTweens( spriteID );
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.scale, TweenStyle.in_out_cubic, fullScale, Vector3.zero, 0.25f, 0 );
    }

    public virtual void tweenIn()
    {
        spriteEngine.removeTweens( spriteID );
        // Grows from zero to the sprite's current scale, not to fullScale.
        float scaleValue = spriteEngine.m_sprites[ spriteID ].scale;
        Vector3 scale = new Vector3 ( scaleValue , scaleValue , scaleValue);
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.scale, TweenStyle.linear, Vector3.zero, scale, 0.1f, 0 );
    }

    public virtual void fadeIn( float _alpha = 1f , float _duration = .25f , float _delay = 0 )
    {
        spriteEngine.removeTweens( spriteID );
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, new Vector3( _alpha, _alpha, _alpha), _duration, _delay );
    }

    public virtual void fadeOut()
    {
        // Fades from the present alpha to 0, so a half-faded sprite starts where it is rather than
        // at 1.
        float alpha = spriteEngine.m_sprites[ spriteID ].color.a;
        spriteEngine.removeTweens( spriteID );
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.alpha, TweenStyle.linear, new Vector3( alpha, alpha, alpha), Vector3.zero, 0.25f, 0 );
    }

    public void bounceOnceFast ( float _delay = 0 )
    {
        // Two 0.075-second tweens: the second one added grows to 1.2 times fullScale after _delay,
        // and the first shrinks back 0.075 seconds later, so the bounce ends 0.15 seconds after
        // _delay.
        Vector3 tempFullScale = fullScale * 1.2f;

        spriteEngine.addTweenToSprite( spriteID , TweenProperty.child_and_local_scale, TweenStyle.linear, tempFullScale, fullScale, 0.075f, 0.075f + _delay );
        spriteEngine.addTweenToSprite( spriteID , TweenProperty.child_and_local_scale, TweenStyle.linear, fullScale, tempFullScale , 0.075f , 0f + _delay );
    }

    public void slamInScreen ()
    {
        // Scale drops from 10 times to fullScale over 0.15 seconds while alpha rises in 0.05
        // seconds; the bounce is delayed 0.15 seconds so it starts as the drop ends.
        bounceOnceFast( .15f );
        spriteEngine.addTweenToSprite( spriteID, TweenProperty.alpha, TweenStyle.linear, Vector3.zero , Vector3.one, 0.05f, 0f );
        spriteEngine.addTweenToSprite( spriteID , TweenProperty.child_and_local_scale, TweenStyle.in_out_cubic, new Vector3( 10, 10, 10 ), fullScale, 0.15f, 0f );
    }

    public void tweenInPosition()
    {
        // An id of -1 means no sprite exists or it was destroyed, so no tween is added.
        if ( spriteID == -1 ) return;

        // Slides from the origin to the cached position; tweenOutPosition runs the reverse in 0.1
        // seconds.
        spriteEngine.addTweenToSprite( spriteID , TweenProperty.position , TweenStyle.out_bounce , new Vector3(0f,0f,0.0f ), position, 0.2f, 0f );
    }
    
    public void tweenOutPosition()
    {
            if ( spriteID == -1 ) return;

            spriteEngine.addTweenToSprite( spriteID , TweenProperty.position , TweenStyle.out_bounce , position, new Vector3(0f,0f,0.0f ), 0.1f, 0f );
    }

    public virtual void destroy()
    {
        if ( gameObject != null )
        {
            StopAllCoroutines();

            if ( spriteID != -1 )
            {
                spriteEngine.removeTweens( spriteID );
                spriteEngine.removeSprite( spriteID );
                spriteID = -1;
            }
            Destroy( this );
        }
    }
}
