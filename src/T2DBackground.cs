/*
 * Owns one sprite in the shared T2D.spriteEngine, addressed by spriteId. Awake creates the sprite,
 * so T2D.setSpriteEngine must already have run. The fade and flash methods replace the sprite's
 * tweens, and destroy releases the sprite and then this component.
 */
using UnityEngine;

public class T2DBackground : MonoBehaviour
{
	SpriteEngine spriteEngine;
	T2DSpriteFrame spriteFrame;
	/// <summary>
	/// -1 means no sprite is held; destroy resets it so a second call skips the engine.
	/// </summary>
	int spriteId = -1;
	Vector3 position = Vector3.zero;
	Vector3 rotation = Vector3.zero;
		
	public void Awake()
	{
		spriteEngine = T2D.spriteEngine;
		
		spriteFrame = T2DSpriteFrames.getFrame(9);
		
		spriteId = spriteEngine.addSprite( position, spriteFrame );
		// Order -10, below the default 100 that T2D.createSprite uses.
		spriteEngine.setSpriteOrder( spriteId, -10, false );
		// Square sprite sized from screen width alone; e.g. width 1000 and inverse scale factor
		// 0.5 give 750 by 750.
		spriteEngine.setSpriteDimensions( spriteId, Screen.width*Lantalin.screenInverseScaleFactor*1.5f, Screen.width*Lantalin.screenInverseScaleFactor*1.5f );
	}
	
	public void setSpriteFrame( T2DSpriteFrame _spriteFrame )
	{
		spriteFrame = _spriteFrame;
		spriteEngine.setSpriteFrame( spriteId, spriteFrame );
	}
	
	public void setColor( Color _color )
	{
		spriteEngine.setSpriteColor( spriteId, _color, true );
	}
	
	public void setRotation( float _rotation )
	{
		// Only stores the angle; Update applies it each frame, and only while it is positive.
		rotation.z = _rotation;
	}

	public void fadeIn( float alpha, float tweenDuration = 0 )
	{
		// Clearing tweens first lets the new fade replace any running one.
		spriteEngine.removeTweens( spriteId );
		spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, new Vector3(alpha, alpha, alpha), tweenDuration, 0f );
	}
	
	public void fadeOutAndDestroy( float tweenDuration = 0 )
	{
		// Starts the fade from the current alpha so the sprite does not jump.
		float alpha = spriteEngine.m_sprites[ spriteId ].color.a;
		spriteEngine.removeTweens( spriteId );
		spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, new Vector3(alpha, alpha, alpha), Vector3.zero, tweenDuration, 0f );
		
		
		// Destroy runs by name once the fade's duration has passed.
		this.Invoke("destroy",tweenDuration);
	}
	
	public void fadeOut( float tweenDuration = 0 )
	{
		float alpha = spriteEngine.m_sprites[ spriteId ].color.a;
		spriteEngine.removeTweens( spriteId );
		spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, new Vector3(alpha, alpha, alpha), Vector3.zero, tweenDuration, 0f );
	}

	public void flash( Color _color )
	{
		spriteEngine.setSpriteOrder( spriteId, 3000, false );
		setColor( _color);
		
		spriteEngine.removeTweens( spriteId );
		// Judged by fadeIn's argument order, alpha goes from 0 to 1 over 0.1 s, then from 1 to 0
		// over 0.1 s after a 0.1 s delay, which totals the 0.2 s before destroy.
		spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, Vector3.one, Vector3.zero, 0.1f, 0.1f );
		spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, Vector3.zero, Vector3.one, 0.1f, 0f );
		
		this.Invoke("destroy",0.2f);
	}
	
	
	public void destroy()
	{
		
		this.StopAllCoroutines();
		if( spriteId != -1 )
		{
			spriteEngine.removeTweens( spriteId );
			spriteEngine.removeSprite( spriteId );
			spriteId = -1;
		}
		
		// Removes only this component, not its game object.
		Destroy(this);
		
	}
	
	
	public void Update()
	{
		if( rotation.z > 0 )
		{
			spriteEngine.rotateSprite( spriteId, rotation );
		}
		
	}

}
