/*
 * Drives the game session through state events received in handleEvent. On splash it applies
 * physics and effect settings for the device tier and adds the helper components; later events
 * build the first room, create or reset the player characters, and toggle controllers and health.
 * Session changes are broadcast in two ways: static C# events, and SendMessage calls to every
 * GameObject in the scene. Static flags for pause, tutorial and fpsMode are shared with other
 * classes through GameModule.instance and the static getters. Each EnterGame rebuilds the room and
 * characters, and ExitGame tears the characters down.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModule : AbstractModule {

	//events
	public static event System.Action gameStarting = null;
	public static event System.Action gamePaused = null;
	public static event System.Action gameResumed = null;
	public static event System.Action gameEnded = null;
	public static event System.Action exitGame = null;

	//statics
	public static bool hasInGameBeenInitializedOnce = false;
	/// <summary>
	/// Assigned in load, so GameModule.instance is null before the splash event is handled.
	/// </summary>
	public static GameModule instance;
	private static bool gameIsPaused = false;
	private static bool inTutorialMode = false;
	public static bool fpsMode = false;
		
	// privates
	private GameCamera cameraController;
	/// <summary>
	/// Set by ActivateBuzz and DeActivateBuzz; only read when EnterGame configures diamonds and
	/// room luck.
	/// </summary>
	private BuzzType currentBuzz;
	
	// publics
	public List<Player> players = new List<Player>(1);
	public int playerCount = 1;
	public bool showUI = true;
	
	#region -public-
	
	public void load() {
		// Tier 1 gets a longer fixed step and fewer solver iterations, trading physics accuracy
		// for less work per frame.
		if(TheDevice.performanceTier == 1){
			Time.fixedDeltaTime = 0.035f;
			Time.maximumDeltaTime = 0.07f;
			Physics.solverIterationCount = 3;
			Physics.sleepVelocity = 0.5f;
			Physics.sleepAngularVelocity = 0.5f;
		}else{
			Time.fixedDeltaTime = 0.03f;
			Time.maximumDeltaTime = 0.07f;
			Physics.solverIterationCount = 5;
			Physics.sleepVelocity = 0.5f;
			Physics.sleepAngularVelocity = 0.5f;
		}
		
		// Reading Instance forces the effect library to be created now, not on its first use
		// during play.
		EffectLibrary init = EffectLibrary.Instance; init = null; // init for a smoothish experience. that said, maybe shouldn't be here.
		this.cameraController = GameObject.Find("Game").GetComponent<GameCamera>();
		GameScores.InitScoreListener();
		CoinSpawner.oneTimeInitialization();
		gameObject.AddComponent<RoomText>();
		// instance is set before the helper components are added, so they can reach
		// GameModule.instance when they start.
		instance = this;
		this.Awake();
		gameObject.AddComponent<Frenzy>();
		currentBuzz =BuzzType.None;
		
		this.gameObject.AddComponent<PropBreakPool>();
		this.gameObject.AddComponent<DamageParticlePool>();
		this.optimizeEffectPerfomance();
		createPowerUps();
		Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateGameComplete));
	}
	
	/// <summary>
	/// Builds the first room for the initial load and sets hasInGameBeenInitializedOnce; EnterGame
	/// repeats the same room steps for each new game.
	/// </summary>
	private void loadRooms() {
		Room.shuffleRoomOrder();
		Room firstRoom = this.getFirstRoomSetup();
		firstRoom.activate();
		firstRoom.addFirstWall();
		
		hasInGameBeenInitializedOnce = true;
		Lantalin.dispatchEvent(new PEventObject(PEvent.LoadStateRoomsComplete));
	}
	
	// no I'm not checking on OnRoomActivation. it's not 100% reliable
	private void optimizeEffectPerfomance() {
		if(TheDevice.performanceTier == 1){ //low
			// The low tier raises the minimum damage force, so weak hits create fewer damage
			// points, and it caps debris fragments and spaces debris audio further apart.
			DamagePoint.minForceValue = 175f;
			PropBreakEffect.setMaximumFragmentsInScene(10);
			PropBreakEffect.setMinimumTimeForDeprisAudio(0.5f);
		}else{//means 2 or higher
			DamagePoint.minForceValue = 5f; 
			PropBreakEffect.setMaximumFragmentsInScene(0);
			PropBreakEffect.setMinimumTimeForDeprisAudio(0.05f);
		}
	}
	
	private void createPowerUps() {
		gameObject.AddComponent<PowerupFreeze>();
		gameObject.AddComponent<PowerupSize>();
		gameObject.AddComponent<PowerupSpeed>();
	}
	
	#endregion
	
	#region -AbstractModule-
	
	/// <summary>
	/// Players exist from Start on, but characters are only created later by resetCharacter on
	/// EnterGame.
	/// </summary>
	public void Start() {
		this.createPlayers();
	}
	
	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event){
		case PEvent.EnterSplash:
			this.load();
			break;

		case PEvent.LoadStateRooms:
			this.loadRooms();
			break;

		// Pause sets the static flag, raises gamePaused, pauses Timer, sends OnPauseGame to every
		// object, and then drops controllers and health.
		case PEvent.Pause:
			gameIsPaused = true;
			if (gamePaused != null) {
				gamePaused();
			}
			Timer.globalPause();
			
			System.Action<GameObject> pausing = (anyGO) => {
				anyGO.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
			};
			this.doTaskForAllGameObjectsInScene(pausing);
			this.deactivateCharacters();
			break;
		case PEvent.Resume:
			gameIsPaused = false;
			if (gameResumed != null) {
				gameResumed();
			}
			
			Timer.globalResume();
			
			System.Action<GameObject> resuming = (anyGO) => {
				anyGO.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
			};
			this.doTaskForAllGameObjectsInScene(resuming);
			this.activateCharacters();
			break;
		case PEvent.StartGame:
			gameIsPaused = false;
			inTutorialMode = false;
			this.activateCharacters();
			
			controlAttention();
			
			if (gameStarting != null) {
				gameStarting();
			}
			break;
				
		case PEvent.ActivateBuzz:
			// The cast assumes every ActivateBuzz event is sent as a BuzzPEventObject.
			BuzzPEventObject e = (BuzzPEventObject)thisEvent;
			currentBuzz = e.buzzType;
			
			break;
		case PEvent.DeActivateBuzz:
			currentBuzz = BuzzType.None;
			break;
		
		case PEvent.EnterMenu:
			// The saved round count is zero-based, so a saved 0 gives round 1. Any count of 0 or
			// more passes the >= 1 checks and enables both powerups and coins.
			int currentRound = SaveManager.loadValueInt("RoundCount") + 1;
			
			//PowerUp Monday
			bool powerupsAllowed = currentRound >= 1;		
			PowerupSpawner.powerupsEnabled = powerupsAllowed;
			
			//coins
			bool coinsAllowed = currentRound >= 1;
			CoinSpawner.setCoinsAllowed(coinsAllowed);
			
			break;
			
		case PEvent.EnterGame:
		{
			// Either doubler flag halves coinDivider from 4 to 2, shortens the vending machine
			// delay and switches the cabinet coin shuffle.
			if (SaveManager.loadValueBool("Coindoubler") || 
				SaveManager.loadValueBool("Coindoubler_free")) {
				PropBreakEffect.coinDivider = 2;
				VendingMachineCoinSpawnr.minDelay = 0.01f;
				CustomFileCabinetBreakEffect.createCoinShuffle(4, 1);
				CollectableBouncyCoin.setDoubled(true);
			}
			else {
				PropBreakEffect.coinDivider = 4;
				CollectableBouncyCoin.setDoubled(false);
				CustomFileCabinetBreakEffect.createCoinShuffle(2,3);
				VendingMachineCoinSpawnr.minDelay = 0.05f;
			}
			
			// This overrides the coin setting from EnterMenu: coins are turned off only in
			// Pointless mode.
			CoinSpawner.setCoinsAllowed(Lantalin.gameMode != GameMode.Pointless);
			
			PowerupSpawner.diamondsEnabled = (currentBuzz ==  BuzzType.None) ?true : false;
			Room.luckActive = (currentBuzz == BuzzType.Lck) ? true : false;
			Room.shuffleRoomOrder();
			Room firstRoom = this.getFirstRoomSetup();
			firstRoom.activate();
			firstRoom.addFirstWall();
			
			// Characters are rebuilt before the camera call, so zoomToPlayer targets the new
			// character's position.
			this.resetCharacter();
			this.cameraController.OnStartCountDown();

			System.Action<GameObject> enteringIngame = (otherGO) => {
				otherGO.SendMessage("OnEnterIngame", SendMessageOptions.DontRequireReceiver);
			};
			this.doTaskForAllGameObjectsInScene(enteringIngame);
			break;
		}
		
		case PEvent.EnterTutorial:
			this.cameraController.OnTutorialEnter();
			inTutorialMode = true;
			break;

		case PEvent.ExitTutorial:
			inTutorialMode = false;
			break;

		case PEvent.GameOver:
			this.deactivateCharacters();
			if (gameEnded != null) {
				gameEnded();
			}
			
			System.Action<GameObject> gameOvering = (theirGO) => {
				theirGO.SendMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
			};
			this.doTaskForAllGameObjectsInScene(gameOvering);
			break;

		// OnExitIngame is broadcast before the characters are destroyed, so receivers such as
		// ComboPropDestruction still run while the session objects exist.
		case PEvent.ExitGame:			
			//reset cross-gamemodus-powerups			
			SaveManager.saveValue("coinmagne_FREE", false);
			
			System.Action<GameObject> exitingIngame = (thatGO) => {
				thatGO.SendMessage("OnExitIngame", SendMessageOptions.DontRequireReceiver);
			};
			this.doTaskForAllGameObjectsInScene(exitingIngame);
			
			if (exitGame != null) {
				exitGame();
			}
			this.clearControllerAttention();
			this.destroyCharacters();
			break;
		case PEvent.StartTutorial:
		{
			gameIsPaused = false;
			this.activateCharacters();
			break;
		}
		case PEvent.TutorialDone:
		{
			// Tutorial completion marks the game paused, so isGamePaused reports true until the
			// next StartGame or StartTutorial.
			gameIsPaused = true;
			
			this.deactivateCharacters();
			break;
		}
		}
	}
	
	#endregion
	#region -GameModule-
	
	/// <summary>
	/// Hides the attack hint and unsubscribes itself, so on the attackEvent path it runs only for
	/// the first attack after controlAttention.
	/// </summary>
	private void clearControllerAttention() {
		Player player = this.players[0];
		if(player == null){
			return;
		}
		if(player.controllerGroup != null){
			player.controllerGroup.hideAttack();
		}
		PlayerCharacter character = player.character.GetComponent<PlayerCharacter>();
		if(character != null){
			character.attackEvent -= this.clearControllerAttention;
		}
	}
	
	//sets the controller attention
	// while controlling out the event hookpoints
	private void controlAttention() {
		Player interactingPlayer = players[0];		
		if(interactingPlayer.controllerGroup != null){
			interactingPlayer.controllerGroup.attentionAttack();
			interactingPlayer.controllerGroup.attentionMove();
		}
		
		//attacking:
		PlayerCharacter chara = interactingPlayer.character.GetComponent<PlayerCharacter>();
		// Removing before adding keeps a repeated StartGame from subscribing twice.
		chara.attackEvent -= this.clearControllerAttention;
		chara.attackEvent += this.clearControllerAttention;
	}
	
	void doTaskForAllGameObjectsInScene(System.Action<GameObject> _task) {
		// FindObjectsOfType returns only loaded, active objects, so inactive GameObjects receive
		// none of these messages.
		Object[] allObjects  = FindObjectsOfType(typeof(GameObject));
		for (var i = allObjects.Length-1;i>-1;i--) {
			GameObject go = (GameObject)allObjects[i];
			_task(go);
		}
	}
	
	/// <summary>
	/// The new characters get the saved accessory and weapon, then stay without controller or
	/// health until StartGame or StartTutorial activates them.
	/// </summary>
	private void resetCharacter() {
		this.destroyCharacters();
		this.createCharacters();
		
		this.UpdateAccessory(SaveManager.loadValueString("AcessoryName", false));
		this.UpdateWeapon(SaveManager.loadValueInt("WeaponLevels"));
		
		this.deactivateCharacters();
	}
	
	//most of the following code is broken down into 
	// the following stratergist:
	// STEP 1: load list (iList)
	// STEP 2: sort the list in a RANDOM manner
	// STEP 3: load item(s) from this list
	private Room getFirstRoomSetup() {
		//Step 1
		System.Action<GameObject> setupScene = (GO) => {
			GO.SendMessage("OnPrepareScene", SendMessageOptions.DontRequireReceiver);
		};
		this.doTaskForAllGameObjectsInScene(setupScene);
		//Step 2
		//done in bulk via Room.getRandomRoomPrefab();
		GameObject roomPrefab;
		// The same zero-based round count as EnterMenu: round 1 always gets the tutorial room, and
		// later rounds pick by game mode.
		int roundCount = SaveManager.loadValueInt("RoundCount") + 1;
	
		//Step 3:
		switch (roundCount) {
		case 1:
			roomPrefab = Room.getTutorialRoomPrefab(roundCount);
			break;
		default:
			if(Lantalin.gameMode == GameMode.PrinterJam) {
				roomPrefab = Room.getPrinterJamPrefab();
			} else if (Lantalin.gameMode == GameMode.Car) {
				roomPrefab = Room.getCarModePrefab();
			} else {
				roomPrefab = Room.getRandomLeveledRoomPrefab();
			}
			break;
		}
		// The room is only instantiated here; callers must still call activate and addFirstWall.
		GameObject roomGO = (GameObject)Object.Instantiate(roomPrefab);
		return roomGO.GetComponent<Room>();
	}
	
	private void createPlayers() {
		players.Clear();
		// Builds playerCount fresh players indexed from 0 up, discarding any earlier list.
		for (var i = 0; i < playerCount; i++) {
			players.Add(new Player());
			players[i].playerIndex = i;
		}
	}
	
	private void UpdateAccessory(string accessoryObjectName) {
		// No accessory is attached in fpsMode or when the saved name is null or empty.
		if (accessoryObjectName == null || accessoryObjectName == string.Empty || GameModule.fpsMode == true) {
			return;
		}
		
		GameObject accessoryGameObject = T3D.instantiate(accessoryObjectName);
		accessoryGameObject.layer = 0;
		
		Transform accessoryTransform = new GameObject("accessoryTransform").transform;
		Transform parent = players[0].character.GetComponent<PlayerCharacterAccessory>().headObject.transform;
		
		// Assigning transform.parent keeps the world pose and changes local values, so the
		// accessory's own local pose is saved and restored under its new holder.
		Vector3 oldScale = accessoryGameObject.transform.localScale;
		Vector3 oldPosition = accessoryGameObject.transform.localPosition;
		Quaternion oldRotation = accessoryGameObject.transform.localRotation;
		
		accessoryTransform.parent = parent;
		accessoryGameObject.transform.parent = accessoryTransform;	
		
		accessoryGameObject.transform.localScale = oldScale;
		accessoryGameObject.transform.localPosition = oldPosition;
		accessoryGameObject.transform.localRotation = oldRotation;
		
		//magic numbers
		accessoryTransform.localPosition = new Vector3(0.3173093f, 0.02191686f, 0.3211567f);
		accessoryTransform.localRotation = new Quaternion(0.9966882f, 0.01326059f, 0.08022941f, - 0.0003944021f);
		accessoryTransform.localScale = Vector3.one * 2.197655f;
	}

	private void UpdateWeapon(int _weaponIndex){
		PlayerCharacter playerCharacter = players[0].character.GetComponent<PlayerCharacter>();
		// Saved levels map to weapons by index, with 8 as chainsaw and 9 as large hammer; any
		// value outside 0 to 10 falls back to the inflatable bat.
		switch (_weaponIndex)
		{
		case 0:
			playerCharacter.SetWeapon(PlayerWeaponSelector.INFLATABLE_BAT);
			break;
		case 1:
			playerCharacter.SetWeapon(PlayerWeaponSelector.BAT);
			break;
		case 2:
			playerCharacter.SetWeapon(PlayerWeaponSelector.GOLF_CLUB);
			break;
		case 3:
			playerCharacter.SetWeapon(PlayerWeaponSelector.FIREAXE);
			break;
		case 4:
			playerCharacter.SetWeapon(PlayerWeaponSelector.KATANA);
			break;
		case 5:
			playerCharacter.SetWeapon(PlayerWeaponSelector.HAMMER);
			break;
		case 6:
			playerCharacter.SetWeapon(PlayerWeaponSelector.LIGHTBLADE);
			break;
		case 7:
			playerCharacter.SetWeapon(PlayerWeaponSelector.BASTARD_SWORD);
			break;
		case 9:
			playerCharacter.SetWeapon(PlayerWeaponSelector.HAMMER_LARGE);
			break;
		case 8:
			playerCharacter.SetWeapon(PlayerWeaponSelector.CHAINSAW);
			break;
		case 10:	
			playerCharacter.SetWeapon(PlayerWeaponSelector.MINIGUN);
			break;
		default:
			playerCharacter.SetWeapon(PlayerWeaponSelector.INFLATABLE_BAT);
			break;
		}
	}

	private void createCharacters() {
		// Destroying first means a second call does not leave older characters behind.
		this.destroyCharacters();
		for (var i = 0; i < players.Count; i++) {
			players[i].createCharacter();
		}
	}
	
	private void destroyCharacters() {
		for (var i = 0; i < players.Count; i++) {
			players[i].destroyController();
			players[i].destroyCharacter();
		}
	}
	
	private void activateCharacters() {
		for (var i = 0; i < players.Count; i++) {
			players[i].createController();
			players[i].activateHealth();
		}
	}
	
	private void deactivateCharacters() {
		for (var i = 0; i < players.Count; i++) {
			players[i].destroyController();
			players[i].deactivateHealth();
		}
	}
	
	/// <summary>
	/// Matches on the character's instance ID and skips players without a character; it returns
	/// null when nothing matches.
	/// </summary>
	public Player getPlayerWithObjectId(int _gameObjectId) {
		for (var i = 0; i < players.Count; i++) {
			if(players[i].character == null) {
				continue;
			}
			if (players[i].character.GetInstanceID() == _gameObjectId) {
				return players[i];
			}
		}
		return null;
	}	
	
	public static bool isGamePaused() {
		return gameIsPaused;
	}

	public static bool isInTutorialMode() {
		return inTutorialMode;
	}

	#endregion
	
	public void Update(){
		// Releasing B flips fpsMode, which the camera and the accessory setup both read.
		if (Input.GetKeyUp(KeyCode.B)) {
			fpsMode = !fpsMode;
		}
	}
}
