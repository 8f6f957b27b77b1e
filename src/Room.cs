using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Contains definitions for a single room in Plate Mates.
/// Includes the room's objects, high wall, low wall, input offset etc.
/// </summary>
[ExecuteInEditMode]
public class Room : MonoBehaviour {

	const string roomLoaderPath = "NewRoomLoaderFolder";
	const string specialsLoaderPath = "NewRoomLoaderFolder/Specials";
	const string gameModeLoaderPath = "NewRoomLoaderFolder/Modes";

	// paths to each of leveled room loaders.
	static readonly string[] levelPathEndings = new string[3] {"/Level1", "/Level2", "/Level3"};

	public static event System.Action<int> roomEnteredEvent;
	public event System.Action thisRoomEnteredEvent;
	public static bool luckActive = false;

	public static int lastRoomNumber { get; private set; }
	
	static GameObject wreckObjectPrefab = null;
	static Room latestRoomInstance;

	/// <summary>
	/// Index is the level from getLevel clamped to 0..2, one bag per entry of levelPathEndings.
	/// </summary>
	static List<ShuffleBag<GameObject>> leveledRoomLoaderPrefabs;	// should have same size as levelPathEndings
	static ShuffleBag<GameObject> specialLoaderPrefabs;
	static ShuffleBag<GameObject> roomLoaderPrefabs;
	static ShuffleBag<GameObject> luckLoaderPrefabs;




	[SerializeField]
	GameObject highWall;
	[SerializeField]
	GameObject lowWall;
	[SerializeField]
	GameObject fillWall;

	[SerializeField]
	GameObject fpsAdditionWall;			// Sorry about the naming, this wall is for 1st person mode


	[SerializeField]
	Vector3 inputPositionOffset;
	
	[SerializeField]
	NextRoomDoor myDoor;
	
	[SerializeField]
	MasterLoader loader;

	[SerializeField]
	CoinSpawnPoint[] coinLocations;
	Vector3 doorPosition;
	Quaternion doorRotation;

	GameObject wreck;

	public int roomNumber { get; private set; }


	#region Static helpers

	public static Room getLatestRoom() {
		return latestRoomInstance;
	}


	static string[] getRoomLoaderNames(bool _useManuallyMaintainedSet = true, string path = null) {
		
		string usedPath = roomLoaderPath;
		if (path != null)
			usedPath = path;

		var loaderData = Resources.LoadAll(usedPath, typeof(GameObject));
		var size = loaderData.Length;
		var loaderIds = new string[size];
	
		// Each entry is a full Resources path, e.g. "NewRoomLoaderFolder/Level1/RoomA".
		for (var i = size-1; i >= 0; i--) {
			loaderIds[i] = usedPath + "/" + loaderData[i].name;
		}
	
		return loaderIds;
	}

	static string[] getRoomLoaderNames(int level) {
		var path = roomLoaderPath + levelPathEndings[level];
		return getRoomLoaderNames(false, path);
	}

	static string[] getRoomLoaderNames(string path) {
		return getRoomLoaderNames(false, path);
	}



	// Load the prefabs! Required for the randomized order of the level.
	static void loadPrefabs() {
		
		// Prepare loaders.
		wreckObjectPrefab = (GameObject)Resources.Load("--Wreck");
		

		for (int i = 0; i < levelPathEndings.Length; i++) {
			var loaderNames = getRoomLoaderNames(i);
			var loaders = loadPrefabObjects(loaderNames);
			leveledRoomLoaderPrefabs.Add(new ShuffleBag<GameObject>(loaders));
		}
	}

	static GameObject[] loadPrefabObjects(string[] objectNames) {
		GameObject[] loaders = new GameObject[objectNames.Length];

		for (var i = objectNames.Length-1; i >= 0; i--) {
			loaders[i] = (GameObject)Resources.Load(objectNames[i]);
		}

		return loaders;
	}

	static void loadSpecialPrefabs() {

		var objectLinks = getRoomLoaderNames(specialsLoaderPath);
		var loaderObjects = loadPrefabObjects(objectLinks);
		specialLoaderPrefabs = new ShuffleBag<GameObject>(loaderObjects);
	}


	/// <summary>
	/// Shuffle the leveled room prefabs. Loads the prefabs on first use.
	/// </summary>
	public static void shuffleRoomOrder() {

		// First call loads every bag; later calls only reshuffle what is loaded.
		if (leveledRoomLoaderPrefabs == null) {
			leveledRoomLoaderPrefabs = new List<ShuffleBag<GameObject>>();
			loadPrefabs();
			loadSpecialPrefabs();
		}

		for (int i = levelPathEndings.Length-1; i >= 0; i--) {
			leveledRoomLoaderPrefabs[i].shuffleAll();
		}
	}

	public static GameObject getPrinterJamPrefab() {
		return (GameObject)Resources.Load(gameModeLoaderPath+"/JamLoader", typeof(GameObject));
	}
	public static GameObject getCarModePrefab() {
		return (GameObject)Resources.Load(gameModeLoaderPath+"/RoomLoader_CarMode", typeof(GameObject));
	}

	public static GameObject getTutorialRoomPrefab(int _nextRoundCount) {
		var roundText = string.Format("{0:00}", _nextRoundCount);
		return (GameObject)Resources.Load("TutorialLoaders/TutorialLoader" + roundText, typeof(GameObject));
	}


	/// <summary>
	/// Designed to be called from MiscStuffer_StaticFunctionHolder 
	/// in-order to keep the depth of levels in-check.
	/// </summary>
	public static GameObject getRandomLeveledRoomPrefab() {
		// getLevel returns 3 past room 21, clamped here to 2 so the third bag keeps serving late
		// rooms.
		var roomLevel = Mathf.Clamp(getLevel(lastRoomNumber), 0, 2);


		// Rooms numbered 2, 5, 8 and so on take a special prefab instead of a leveled one.
		if (isSpecialRoom(lastRoomNumber)) {
			// Fetch a special room:
			return specialLoaderPrefabs.getNext();
		} else {
			// Continue with the normal loaders.
			return leveledRoomLoaderPrefabs[roomLevel].getNext();
		}
	}

	/// <summary>
	/// Designed to be called from MiscStuffer_StaticFunctionHolder 
	/// in-order to keep the depth of levels in-check.
	/// </summary>
	public static GameObject getRandomRoomForEndless() {
		// Range with int bounds excludes 3, so one of the three bags is picked evenly.
		var randomRoomLevel = Random.Range(0, 3);

		if (isSpecialRoom(lastRoomNumber)) {
			// Fetch a special room:
			return specialLoaderPrefabs.getNext();
		} else {
			// Continue with the normal loaders.
			return leveledRoomLoaderPrefabs[randomRoomLevel].getNext();
		}
	}


	static bool isSpecialRoom(int _room) {
		return _room % 3 == 2;
	}

	/// <summary>
	/// Get the level of a room number. Source Excel Data
	/// </summary>
	public static int getLevel(int room) {
	
		// Rooms 0-6 give level 0, 7-12 level 1, 13-21 level 2, anything above level 3.
		if(room <= 6) {
			return 0;
		}
		if(room <= 12) {
			return 1;
		}
		if(room <= 21) {
			return 2;
		}
		return 3;
		
	}
	
	
	public static GameObject getNextRoom(int roomLevel) {
	
		return null;
	}



	#endregion

	#region Instance methods

	/// <summary>
	/// Instantiate the room, find the correct order number, and keep reference.
	/// Actual loading is activated with activate.
	/// </summary>
	void Awake() {
		
		// CurrentRoom initialized at 0 and increased whenever a room is made
		lastRoomNumber++;

		// Check for tutorial:
		if (name.Contains("Tutorial"))
			lastRoomNumber = 0;

		// Skipped in edit mode since the class also runs in the editor, where the door may not be
		// set.
		if (Application.isPlaying) {
			doorPosition = myDoor.transform.position;
			doorRotation = myDoor.transform.rotation;
		}

		roomNumber = lastRoomNumber;
	}


	void OnDestroy() {
		StopAllCoroutines();
		roomEnteredEvent -= cleanOldRoom;
	}


	public void setCoinLocations(CoinSpawnPoint[] _locations) {
		coinLocations = _locations;
	}
	
	public CoinSpawnPoint[] getCoinLocations() {
		return coinLocations;
	}

	public void setHighWall(GameObject _high) {
		highWall = _high;
	}
	
	public void setLowWall(GameObject _low) {
		lowWall = _low;
	}
	
	public void setDoor(NextRoomDoor _door) {
		myDoor = _door;
	}
	
	public void setInputOffset(Vector3 _offset) {
		inputPositionOffset = _offset;
	}

	public Vector3 getDoorPosition() {
		return myDoor.transform.position;
	}
	
	public void setFillWall(GameObject _fill) {
		fillWall = _fill;
	}

	public void setFpsFill(GameObject _fill) {
		fpsAdditionWall = _fill;
	}
	
	public Vector3 getInputOffset() {
		return inputPositionOffset;
	}
	
	public void setMasterLoader(MasterLoader _masterLoader) {
		loader = _masterLoader;
	}

	public void silentSetup(bool _activateWhenDone = false) {

		if(_activateWhenDone) {
			// Removing first keeps a repeated call from subscribing activate twice.
			loader.masterLoaderComplete -= activate;
			loader.masterLoaderComplete += activate;
		}
		
		loader.startLoading();
	}

	void cleanOldRoom(int _enteredRoomNumber) {

		// Entering room n removes rooms numbered n-3 and lower after half a second.
		var removableRoomNumber = _enteredRoomNumber - 3;
		if (removableRoomNumber > 0 && removableRoomNumber >= roomNumber) {
			// Clean n-3 room if it still exists.
			roomEnteredEvent -= cleanOldRoom;
			StartCoroutine(destroyCollections());
		}

		// Rooms numbered n-2 and lower get a wreck at their door once; the null check stops
		// duplicates.
		removableRoomNumber = _enteredRoomNumber - 2;

		if (removableRoomNumber > 0 && removableRoomNumber >= roomNumber && wreck == null) {

			wreck = (GameObject)Instantiate(wreckObjectPrefab, doorPosition, doorRotation);
			wreck.transform.parent = transform;
		}
	}

	IEnumerator destroyCollections() {
		yield return new WaitForSeconds(0.5f);

		if(gameObject != null)
			Destroy(gameObject);

	}

	void destroyCollection(Transform _transform) {
		if(_transform != null)
			destroyCollection(_transform.gameObject);
	}

	void destroyCollection(GameObject _object) {
		if(_object!=null)
			Destroy(_object);
	}

	public void activate() {
	
		loader.masterLoaderComplete -= activate;
		loader.activateNow();

		latestRoomInstance = this;


		// Printer-jam rooms stop here: no walls, no next room and no entered events.
		if (Lantalin.gameMode == GameMode.PrinterJam)
			return;
		
		raiseWall();
		
		myDoor.GetComponent<PropLayeringObject>().activate();
		// Building the next room right away keeps it ready before this door breaks.
		myDoor.addHiddenRoom();

		// Events:
		if (roomEnteredEvent != null)
			roomEnteredEvent(roomNumber);

		StartCoroutine(signalRoomEnteringCoroutine());
		roomEnteredEvent += cleanOldRoom;
		
	}

	IEnumerator signalRoomEnteringCoroutine() {

		// Waits one frame so listeners of this room get the event after activation settles.
		yield return null;

		if (thisRoomEnteredEvent != null)
			thisRoomEnteredEvent();
	}

	public void lowerWall() {
		highWall.SetActive(false);
		lowWall.SetActive(true);
	}
	
	public void raiseWall() {
		lowWall.SetActive(false);
		highWall.SetActive(true);

		Debug.Log(roomNumber);
		if (GameModule.fpsMode) {
			raiseFpsFill();
		}
		else {
			raiseFillWall();
		}
	}

	public void raiseFillWall() {
		if(fillWall != null)
			fillWall.SetActive(true);
	}

	public void raiseFpsFill() {
		if (fpsAdditionWall != null) {
			foreach (Transform t in fpsAdditionWall.transform)
				t.gameObject.SetActive(true);
		}
	}
	public void addFirstWall() {
		// This addition is for the first-person mode.

		var prefab = (GameObject)Resources.Load("OfficePermanent/ob_room_first");
		var wall = (GameObject)GameObject.Instantiate(prefab, transform.position - Vector3.forward*23, prefab.transform.rotation);

		wall.transform.parent = lowWall.transform.parent;
	}

	public bool hasCompletedLoading() {
		if(loader!=null)
			return loader.isCompletelyLoaded();
		// A room without a loader counts as loaded.
		return true;
	}

	#endregion

	#region Event Listeners

	/// <summary>
	/// Nuke the world.
	/// </summary>
	public void OnPrepareScene() {
		// Resets the shared counter so the next scene numbers rooms from 1.
		Room.latestRoomInstance = null;
		lastRoomNumber = 0;
		Room.roomEnteredEvent -= cleanOldRoom;

		Destroy(gameObject);
	}

	#endregion
}
