/*
 * Extends the item audio base. Once its room is entered, it listens for the CollectableItem on the
 * same object being collected, then unsubscribes and calls markAsConversionComplete.
 */
using UnityEngine;


public abstract class AppingtonItemAudioCollectable : AppingtonItemAudio{
    
    protected CollectableItem myItem;
    
    protected override void OnDestroy() {
        base.OnDestroy();
        if (myItem != null) {
            myItem.collectedEvent -= onCollect;
        }
        
        myItem = null;
    }
    
    protected override void onActivate() {
        base.onActivate();
        
        // The item is looked up only on activation, so OnDestroy's null check covers a room that
        // was never entered.
        myItem = gameObject.GetComponent<CollectableItem>();
        myItem.collectedEvent += onCollect;
    }
    
    protected virtual void onCollect() {
        myItem.collectedEvent -= onCollect;
        markAsConversionComplete();
    }

}
