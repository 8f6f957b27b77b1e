/*
 * Spawns the next room ahead of this room's door and, when the door dies, activates that room,
 * lowers this room's wall, raises doorBroken and plays effects before destroying the door;
 * addHiddenRoom has to run before die so nextRoom is set.
 */
using UnityEngine;

/// <summary>
/// Handles the next room door's interactions and effects.
/// </summary>
public class NextRoomDoor : MonoBehaviour {

	public static event System.Action<NextRoomDoor> doorBroken;

	Room nextRoom;

	[SerializeField] Room myRoom;

	static System.Action jt;


	public void setMyRoom(Room _room) {
		myRoom = _room;
	}
	
	void die() {
		nextRoom.activate();
		myRoom.lowerWall();

		if (doorBroken != null)
			doorBroken(this);

		// The transition effect is skipped on performance tier 1.
		if(TheDevice.performanceTier!=1)
			VisualEffects.CreateEffect(VisualEffects.OneShotEffectType.xploTransition, new Vector3(0, 360, 0));
		
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "DoorBreak"));
		
		Destroy(gameObject);
		Timer.doThisAndSelfDestruct(0.5f, delegate
		{
		});
	}
	
	public void addHiddenRoom() {

		GameObject roomPrefabToUse = null;

		if(Lantalin.gameMode == GameMode.Endless || Lantalin.gameMode == GameMode.Pointless)
			roomPrefabToUse = Room.getRandomRoomForEndless();
		else
			roomPrefabToUse = Room.getRandomLeveledRoomPrefab();

		// A door at (0, 0, 10) spawns the room at (0, 0, 34) before the input offset shifts it.
		var spawnPosition = myRoom.getDoorPosition() + Vector3.forward * 24;
		
		GameObject go = (GameObject)Instantiate(roomPrefabToUse, spawnPosition, Quaternion.identity);
		
		nextRoom = go.GetComponent<Room>();
		
		// Adjust the next room's start point match the door of the current room:
		nextRoom.transform.position += nextRoom.getInputOffset();
		nextRoom.silentSetup();
	}

}
