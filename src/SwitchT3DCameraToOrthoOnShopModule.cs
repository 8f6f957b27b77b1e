/*
 * Switches the 3D camera to orthographic in the shop and back to perspective when the store
 * overlay opens or the shop is left; closing an overlay opened from the shop restores orthographic
 * after 0.35 s.
 */
using UnityEngine;
using System.Collections;

public class SwitchT3DCameraToOrthoOnShopModule : AbstractModule {
    
    private Camera camera3d;
       
    public override void Awake () {
        camera3d = T3D.getCamera();
        base.Awake();
    }

    public override void handleEvent ( PEventObject thisEvent ) {
        switch ( thisEvent.m_event ) {
		case PEvent.ExitShop:
        case PEvent.OpenStoreKit:
			// Stopping coroutines cancels a pending delayed switch so it cannot undo this one.
			StopAllCoroutines();
			camera3d.orthographic = false;
			break;
		case PEvent.CloseStoreKit:
			MessagePEventObject messageEvent = (MessagePEventObject)thisEvent;
			
			if(messageEvent.m_message == "shop")
			{
				StopAllCoroutines();
				StartCoroutine(switchDelayed(0.35f , true));
			}
			break;
        case PEvent.EnterShop:
			StopAllCoroutines();
			camera3d.orthographic = true;
			break;
       }
	}
			
			IEnumerator switchDelayed(float delay, bool _isortho){

				yield return new WaitForSeconds (delay);
				camera3d.orthographic = _isortho;
			}
}
