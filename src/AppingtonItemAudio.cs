/*
 * Runs an introduction action at most once, and only after the root Room has raised its entered
 * event and the object is visible. Start reads visibility from a child VisibilityTracking through
 * visibilityChangeProxy, or from Unity's OnBecameVisible and OnBecameInvisible callbacks, and
 * subscribes onActivate to the room. Both the visibility path and the room path call
 * tryOneTimeAction, which needs both flags before it runs the action and clears it. Subclasses set
 * appingtonPlacementID in Awake so that Start sees it; without an ID the action stays null and
 * nothing runs.
 */
using UnityEngine;


public abstract class AppingtonItemAudio : MonoBehaviour{

    protected Room myRoom;
    
    protected bool visible;
    protected bool roomEntered;
    
    protected string appingtonPlacementID;
    
    private VisibilityTracking visibilityTracker;
    private System.Action introductionAction;
    
    protected virtual void Start(){
        visibilityTracker = gameObject.GetComponentInChildren<VisibilityTracking>();
        if (visibilityTracker != null)
        {
            visible = visibilityTracker.isVisible;
            visibilityTracker.isVisibleChangedEvent += visibilityChangeProxy;
        }
        
        myRoom = transform.root.GetComponent<Room>();
        // Removing the handler before adding it leaves exactly one subscription, even if the
        // handler was already attached.
        myRoom.thisRoomEnteredEvent -= onActivate;
        myRoom.thisRoomEnteredEvent += onActivate;
        
        if (appingtonPlacementID != null) {
            introductionAction = () => {

            };
        }
        
        // The component removes itself in room 1, before the game has been initialised once, in
        // tutorial mode, with audio disabled, or in Pointless mode. Destroy triggers OnDestroy,
        // which unhooks the room event.
        if(myRoom.roomNumber == 1 || !GameModule.hasInGameBeenInitializedOnce || GameModule.isInTutorialMode() || !ValvorioAppington.isAudioEnabled() || Lantalin.gameMode == GameMode.Pointless){
            if (visibilityTracker != null)
            {
                visibilityTracker.isVisibleChangedEvent -= visibilityChangeProxy;
                Destroy(visibilityTracker);
                visibilityTracker = null;
            }
            
            Destroy(this);
        }
    }
    

    protected virtual void OnBecameVisible(){
        
        // Repeated visible signals, from the tracker and from Unity, count only once.
        if (visible) {
            return;
        }
        visible = true;
        
        tryOneTimeAction();
    }
    protected virtual void OnBecameInvisible(){
        
        if (!visible) {
            return;
        }
        visible = false;
    }
    
    protected virtual void OnDestroy(){
        if (myRoom != null) {
            myRoom.thisRoomEnteredEvent -= onActivate;
            myRoom = null;
        }
        if (visibilityTracker != null) {
            visibilityTracker.isVisibleChangedEvent -= visibilityChangeProxy;
            visibilityTracker = null;
        }
    }
    
    private void visibilityChangeProxy(bool _isVisible) {
        if (_isVisible) {
            OnBecameVisible();
        }
        else {
            OnBecameInvisible();
        }
    }
    
    protected virtual void onActivate() {
        // Unsubscribing here means a later entry into the same room does not run this again.
        myRoom.thisRoomEnteredEvent -= onActivate;
        roomEntered = true;
        
        tryOneTimeAction();
    }
    
    private void tryOneTimeAction() {
        // Nulling the action after it runs makes it one-shot, whichever of the two events arrives
        // last.
        if (roomEntered && visible && introductionAction != null) {
            introductionAction();
            introductionAction = null;
        }
    }
    
    protected void markAsConversionComplete() {
        if (introductionAction != null) { 
            return;
        }
    }
}
