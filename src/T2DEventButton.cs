/*
 * Button whose release eases back to scale 1, always dispatches the generic ButtonRelease event,
 * then dispatches the event from setEvent unless it is missing or PEvent.None.
 */
using UnityEngine;

public class T2DEventButton : T2DButton
{
    PEventObject pEventObject;

    public void setEvent( PEventObject _pEventObject ) {
        pEventObject = _pEventObject;
    }
    
    protected override void onButtonRelease()
    {
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0 );

        Lantalin.dispatchEvent( new PEventObject( PEvent.ButtonRelease ) );
        if ( pEventObject != null && pEventObject.m_event != PEvent.None )
        {
            Lantalin.dispatchEvent( pEventObject );
        }
    }


}
