using UnityEngine;

/// <summary>
/// Static helper that drops one coin at a random spawn point of the latest room when a door to the
/// next room breaks, if coins are allowed.
/// </summary>
public static class CoinSpawner {
	private static Object coinPrefab = null;
	public static bool areCoinsAllowed { get; private set; }
	
	#region -public-
	
	// sets the allowance of collectable coins
	// also - more then likely - does a bunch of setup if _coinsAreAllowed == true
	// 	 (else sets everything up to remove the funcionality.
	public static void setCoinsAllowed(bool _coinsAreAllowed) {
		if (_coinsAreAllowed == true) {
			areCoinsAllowed = true;
			CustomFileCabinetBreakEffect.enableCoins();
			enableCoinSpawning();
		}
		else{
			CustomFileCabinetBreakEffect.disableCoins();
			areCoinsAllowed = false;
			disableCoinSpawning();
		}
	}
	
	#endregion
	#region -private-
	
	private static void enableCoinSpawning() {
		// Unsubscribing first keeps the handler attached once, so repeated enabling never spawns
		// two coins per door.
		NextRoomDoor.doorBroken -= onDoorBroken;		
		NextRoomDoor.doorBroken += onDoorBroken;
	}
	private static void disableCoinSpawning() {
		NextRoomDoor.doorBroken -= onDoorBroken;
	}
	
	
	/// <summary>
	/// Clears any handler left from an earlier session and loads the coin prefab; coins stay off
	/// until setCoinsAllowed(true).
	/// </summary>
	public static void oneTimeInitialization() {
		NextRoomDoor.doorBroken -= onDoorBroken;
		areCoinsAllowed = false;
		coinPrefab = Resources.Load("Collectables/Coin");
	}
	
	#region --event-handlers--
	
	private static void onDoorBroken(NextRoomDoor _door) {
		
		// analyse room results
		var room = Room.getLatestRoom();
		var spawnPoints = room.getCoinLocations();
		int roomNr = room.roomNumber;
		
		//process:
		if (roomNr % 2 == 0 &&
			roomNr % 3 != 0 &&
			roomNr % 4 != 0) {
			spawnCoin(spawnPoints);
		} else {
			//we did not get lucky, no spawn
		}
	}
	
	#endregion
	#region --tasks--
	
	private static void spawnCoin(CoinSpawnPoint[] _points) {
		// Random.Range with ints excludes the upper bound, so the index stays inside the array; an
		// empty array would throw here.
		int randomIndex = Random.Range(0, _points.Length);
		spawnCoin(_points[randomIndex]);
	}
	
	private static void spawnCoin(CoinSpawnPoint _point) {
		GameObject coinGO = (GameObject)Object.Instantiate(coinPrefab, _point.transform.position, Quaternion.identity);
		// Parenting to the spawn point's parent makes the coin belong to the room, so it goes away
		// along with it.
		coinGO.transform.parent = _point.transform.parent;
	}
	
	#endregion
	
	#endregion
}
