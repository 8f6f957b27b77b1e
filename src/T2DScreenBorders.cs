/*
 * Draws four copies of frame 14 as strips along the bottom, right, top and left screen edges, and
 * can pulse their alpha. Awake creates, rotates and stretches the sprites. setAnimate turns on
 * alpha tweens that Update re-issues once per second. destroy removes the sprites and then the
 * component.
 */
using UnityEngine;

public class T2DScreenBorders : MonoBehaviour
{
    SpriteEngine spriteEngine;

    int borderSpriteId1 = -1;
    int borderSpriteId2 = -1;
    int borderSpriteId3 = -1;
    int borderSpriteId4 = -1;


    /// <summary>
    /// Seconds between re-issues of the border fades; the alpha levels below are passed to the
    /// tween API as Vector3.
    /// </summary>
    const float ANIMATION_INTERVAL = 1f;
    float animationTime = 0;
    Vector3 animationMaxOpacity = new Vector3 ( .5f , .5f , .5f );
    Vector3 animationMinOpacity = new Vector3 ( .2f , .2f , .2f );

    bool animate = false;

    public void Awake ()
    {
        spriteEngine = T2D.spriteEngine;
        animate = false;

        // Each strip is inset by half the frame height so its full thickness stays on screen: with
        // orthographic size 384 and a 20-high frame, the bottom strip sits at y -374. The side
        // strips use the screen half-width converted by screenInverseScaleFactor.
        borderSpriteId1 = spriteEngine.addSprite( new Vector3( 0, -Camera.main.orthographicSize + T2DSpriteFrames.getFrame( 14 ).height * .5f, 0 ), T2DSpriteFrames.getFrame( 14 ) );
        borderSpriteId2 = spriteEngine.addSprite( new Vector3( Screen.width * .5f * Lantalin.screenInverseScaleFactor - T2DSpriteFrames.getFrame( 14 ).height * .5f + 1, 0, 0 ), T2DSpriteFrames.getFrame( 14 ) );
        borderSpriteId3 = spriteEngine.addSprite( new Vector3( 0, Camera.main.orthographicSize - T2DSpriteFrames.getFrame( 14 ).height * .5f + 1, 0 ), T2DSpriteFrames.getFrame( 14 ) );
        borderSpriteId4 = spriteEngine.addSprite( new Vector3( -Screen.width * .5f * Lantalin.screenInverseScaleFactor + T2DSpriteFrames.getFrame( 14 ).height * .5f, 0, 0 ), T2DSpriteFrames.getFrame( 14 ) );

        spriteEngine.setSpriteOrder( borderSpriteId1, 0, false );
        spriteEngine.setSpriteOrder( borderSpriteId2, 1, false );
        spriteEngine.setSpriteOrder( borderSpriteId3, 2, false );
        spriteEngine.setSpriteOrder( borderSpriteId4, 3, false );


        // Rotations of 0, 90, 180 and 270 degrees lay each strip along its edge.
        spriteEngine.rotateSprite( borderSpriteId1, new Vector3( 0, 0, 0 ) );
        spriteEngine.rotateSprite( borderSpriteId2, new Vector3( 0, 0, 90 ) );
        spriteEngine.rotateSprite( borderSpriteId3, new Vector3( 0, 0, 180 ) );
        spriteEngine.rotateSprite( borderSpriteId4, new Vector3( 0, 0, 270 ) );

        // Lengths are screen width or height plus 200, so the strips run past the corners; the
        // side strips take the height because they are rotated by 90 and 270 degrees.
        spriteEngine.setSpriteDimensions( borderSpriteId1, Screen.width + 200, T2DSpriteFrames.getFrame( 14 ).height );
        spriteEngine.setSpriteDimensions( borderSpriteId2, Screen.height + 200, T2DSpriteFrames.getFrame( 14 ).height );
        spriteEngine.setSpriteDimensions( borderSpriteId3, Screen.width + 200, T2DSpriteFrames.getFrame( 14 ).height );
        spriteEngine.setSpriteDimensions( borderSpriteId4, Screen.height + 200, T2DSpriteFrames.getFrame( 14 ).height );
    }

    void Update() {
        // Runs once animationTime has passed and schedules the next run one interval later, so the
        // tweens restart every second while animate is true.
        if ( animate == true && Time.time >= animationTime ) {
            tweenBorder( borderSpriteId1 );
            tweenBorder( borderSpriteId2 );
            tweenBorder( borderSpriteId3 );
            tweenBorder( borderSpriteId4 );
            animationTime = Time.time + ANIMATION_INTERVAL;
        }
    }

    void tweenBorder( int spriteId ) {
        // Old tweens are cleared first so calls do not stack. The fade from 0.5 to 0.2 takes 0.55
        // seconds after a 0.15-second delay, and the 0.2 to 0.5 fade takes 0.15 seconds with no
        // delay.
        spriteEngine.removeTweens( spriteId );
        spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, animationMaxOpacity, animationMinOpacity, 0.55f, 0.15f );
        spriteEngine.addTweenToSprite( spriteId, TweenProperty.alpha, TweenStyle.linear, animationMinOpacity, animationMaxOpacity, 0.15f, 0f );
    }

    public void setColor ( Color _color )
    {
        spriteEngine.setSpriteColor( borderSpriteId1, _color, true );
        spriteEngine.setSpriteColor( borderSpriteId2, _color, true );
        spriteEngine.setSpriteColor( borderSpriteId3, _color, true );
        spriteEngine.setSpriteColor( borderSpriteId4, _color, true );
    }

    public void setAnimate( bool _animate ) {
        animate = _animate;
    }


    public void destroy ()
    {
        StopAllCoroutines();

        if ( borderSpriteId1 != -1 )
        {
            // Tweens are removed only when animation is on; then the sprite is freed and its id
            // reset.
            if ( animate == true )spriteEngine.removeTweens( borderSpriteId1 );
            spriteEngine.removeSprite( borderSpriteId1 );
            borderSpriteId1 = -1;
        }
        if ( borderSpriteId2 != -1 )
        {
            if ( animate == true ) spriteEngine.removeTweens( borderSpriteId2 );
            spriteEngine.removeSprite( borderSpriteId2 );
            borderSpriteId2 = -1;
        }
        if ( borderSpriteId3 != -1 )
        {
            if ( animate == true ) spriteEngine.removeTweens( borderSpriteId3 );
            spriteEngine.removeSprite( borderSpriteId3 );
            borderSpriteId3 = -1;
        }
        if ( borderSpriteId4 != -1 )
        {
            if ( animate == true ) spriteEngine.removeTweens( borderSpriteId4 );
            spriteEngine.removeSprite( borderSpriteId4 );
            borderSpriteId4 = -1;
        }

        Destroy( this );
    }

}
