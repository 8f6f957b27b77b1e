/*
 * Base component whose onRoomEnter hook runs whenever the Room on its root object is entered.
 * Subclasses override the hook.
 */
using UnityEngine;

public class OnRoomActivate : MonoBehaviour {

    private Room myRoom;

    void Start()
    {
        myRoom = transform.root.gameObject.GetComponent<Room>();
        myRoom.thisRoomEnteredEvent += onRoomEnter;
    }
    protected virtual void onRoomEnter() {
    }

    void OnDestroy()
    {
        myRoom.thisRoomEnteredEvent -= onRoomEnter;     
    }
}
