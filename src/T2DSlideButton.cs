/*
 * Button placed and scaled from its own transform, with no sprite of its own. Horizontal touch
 * moves drag its parent transform, and a release does nothing beyond the base cooldown.
 */
using UnityEngine;

public class T2DSlideButton : T2DButton
{
    PEventObject pEventObject;

    public override void Awake ()
    {
        base.Awake();

        InitFromTransform();
    }

    void InitFromTransform()
    {
        // setEntity must run first because setScale writes to entityId; the touch radius comes
        // from lastSetScale, still 1 here, so it is 0.5.
        setEntity();
        setScale( transform.localScale );
    }

    public virtual void setEntity()
    {
        entityId = entityEngine.addEntity();
        
        entityEngine.initEntityLogic( entityId, this );
        entityEngine.setEntityVisualScale( entityId, 0f );
        entityEngine.setEntityPhysicalScale( entityId, lastSetScale.x );
        entityEngine.setEntityTouchCircle( entityId, lastSetScale.x * .5f, true );
        entityEngine.setEntityPosition( entityId, transform.position );
    }

    public override void handleTouch ( TouchEventType _type, bool _started, int _touchId )
    {
        if ( _type == TouchEventType.move )
        {
            Vector3 deltaPosition = TouchManager2D.touches[ _touchId ].deltaPosition;
            // Only the x delta is kept, so dragging moves the parent sideways; a parent transform
            // is required.
            deltaPosition.y = 0;
            deltaPosition.z = 0;

            transform.parent.position += deltaPosition;
        }
        base.handleTouch( _type, _started, _touchId );
    }
    
    protected override void onButtonRelease()
    {
    }


}
