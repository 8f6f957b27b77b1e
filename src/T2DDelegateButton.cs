/*
 * Button that on release eases back to scale 1, dispatches the shared ButtonRelease event if
 * dispatchButtonReleaseEventOnLantalin is true, and then invokes the action from setAction if one
 * is set.
 */
using System;
using UnityEngine;

public class T2DDelegateButton : T2DButton
{
    System.Action action;

    public bool dispatchButtonReleaseEventOnLantalin = true;

    public void setAction( Action _action ){
        action = _action;
    }
    
    protected override void onButtonRelease()
    {
        entityEngine.addEntityTween( entityId, TweenProperty.scale, TweenStyle.out_elastic, entityScale(), Vector3.one, 0.25f, 0 );

        if ( dispatchButtonReleaseEventOnLantalin == true )
            Lantalin.dispatchEvent( new PEventObject( PEvent.ButtonRelease ) );

        if ( action != null )
        {
            action.Invoke();
        }
    }
}
