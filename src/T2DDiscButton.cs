/*
 * State button drawn as two sprites on one entity: a background disc from frame 1 raised 50 units,
 * and an ornament from frame 2 ordered two steps higher. Its handleTouch replaces the base one, so
 * the disabled and cooldown flags are not checked. It dispatches disc-specific events for press,
 * roll-out and release, and on release it changes state directly instead of going through
 * onButtonRelease. OnDestroy frees the entity and its own two sprites.
 */
using UnityEngine;

public class T2DDiscButton : T2DStateButton
{
    int discBackgroundSpriteId = -1;
    int discOrnamentSpriteId = -1;

    public void createEntity ( Vector3 _position )
    {
        entityId = entityEngine.addEntity();
        entityEngine.initEntityLogic( entityId, this );
        // This local shadows the position field; the sprites are laid out around zero, and
        // setPosition at the end moves the whole entity.
        Vector3 position = Vector3.zero;
        Vector3 discOffset = Vector3.up * 50;
        Vector3 ornamentOffset = Vector3.zero;
        discBackgroundSpriteId = spriteEngine.addSprite( position + ornamentOffset + discOffset, T2DSpriteFrames.getFrame( 1 ) );
        spriteEngine.setSpriteOrder( discBackgroundSpriteId , (int)SpriteGUIOrder.Menu_DiscButton , false );
        discOrnamentSpriteId = spriteEngine.addSprite( position, T2DSpriteFrames.getFrame( 2 ) );
        spriteEngine.setSpriteOrder( discOrnamentSpriteId , (int)SpriteGUIOrder.Menu_DiscButton + 2 , false );

        entityEngine.addEntitySprite( entityId, discBackgroundSpriteId, spriteEngine );
        entityEngine.addEntitySprite( entityId, discOrnamentSpriteId, spriteEngine );

        // Visual scale 0 hides the disc until a tween grows it; the touch radius is half of frame
        // 1's width.
        entityEngine.setEntityVisualScale( entityId, 0f );
        entityEngine.setEntityPhysicalScale( entityId, 0.75f );

        entityEngine.setEntityTouchCircle( entityId, T2DSpriteFrames.getFrame( 1 ).width * .5f, true );
        setPosition( _position );
    }

    public override void OnDestroy (){
        StopAllCoroutines();

        entityEngine.removeEntityTweens( entityId );

        entityEngine.removeEntity( entityId );

        entityId = -1;

        if ( discBackgroundSpriteId != -1 ) {
            spriteEngine.removeSprite( discBackgroundSpriteId );
            discBackgroundSpriteId = -1;
        }
        if ( discOrnamentSpriteId != -1 ) {
            spriteEngine.removeSprite( discOrnamentSpriteId );
            discOrnamentSpriteId = -1;
        }
    }

    override public void handleTouch( TouchEventType _type, bool _started, int _touchId )
    {
        if ( isExiting )
            return;

        // A started event during a drag counts as leaving the button, whatever its type: it
        // reports release-outside and eases back to the resting scale.
        if ( disabledByDrag && _started )
        {
            Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonReleaseOutside ) );
            entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale, 0.25f, 0 );
            return;
        }
        switch ( _type )
        {
            case TouchEventType.press:
                entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale * 1.1f, 0.25f, 0 );
                Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonPress ) );
                break;
            case TouchEventType.rollIn:
                if ( _started )
                {
                    Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonPress ) );
                    entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale * 1.1f, 0.25f, 0 );
                }
                break;
            case TouchEventType.releaseOutside:
            case TouchEventType.rollOut:
                if ( _started )
                {
                    Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonReleaseOutside ) );

                    entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), lastSetScale, 0.25f, 0 );
                }
                break;
            case TouchEventType.release:
                // Release bypasses onButtonRelease and the cooldown; only the DiscButtonRelease
                // event and the state change happen.
                if ( _started && !disabledByDrag )
                {
                    Lantalin.dispatchEvent( new PEventObject( PEvent.DiscButtonRelease ) );

                    Lantalin.instance.changeStateTo( state );
                }
                break;
        }
    }
}
