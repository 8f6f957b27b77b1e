/*
 * Moves the scene camera toward a menu pose or a pose offset from the player's character. The zoom
 * methods only set a target position, rotation and damping; Update then eases the camera toward
 * those targets each frame until close enough. While followPlayer is true, Update retargets the
 * player every frame, so the camera trails the character. In fpsMode, zoomToPlayer instead snaps
 * the camera onto the character's FpsCameratarget and Update skips easing. Game-state messages
 * from GameModule switch between these behaviours.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	
	/// <summary>
	/// Set in Start by finding the object named "GameCamera"; it is null for any caller that runs
	/// before that.
	/// </summary>
	public static Camera cam; 
	private float movementDamping = 2.0f;
	private float rotationDamping = 2.0f;
	private bool isInterpolatingMovement = false;
	private bool isInterpolatingRotation = false;
	private Vector3 cameraTargetPosition = Vector3.zero;
	private Quaternion cameraTargetRotation = Quaternion.identity;
	public Transform cameraPointMenu;
	public Transform cameraPointPlayer;
	private Transform cameraTransform;
	private Transform cameraTargetTransform = null;
	public bool followPlayer = false;
	public Player playerRef = null;

	public float smoothTime = 0.01f;
	private Vector3 velocity = Vector3.zero;

	// Use this for initialization
	public void Start () 
	{
		cam = GameObject.Find("GameCamera").camera;
		this.cameraTransform = cam.transform;
		this.zoomToMenu();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (this.followPlayer == true) {
			this.zoomToPlayer();
			// In fpsMode the camera has just been snapped to the first-person target, so returning
			// here stops the easing from pulling it off again.
			if(GameModule.fpsMode){
				return;
			}
		}
		
		if (this.isInterpolatingMovement == true) {
			// Lerp with t = deltaTime × damping closes a fixed fraction of the remaining gap each
			// frame: damping 7 and deltaTime 0.02 give t = 0.14, so the camera slows as it nears
			// the target. Easing stops once within 1 unit.
			cameraTransform.position = Vector3.Lerp(cam.transform.position, this.cameraTargetPosition, ConstantTime.deltaTime * movementDamping);
			
			if (Vector3.Distance(cameraTransform.position, this.cameraTargetPosition) < 1f) {
				isInterpolatingMovement = false;
			}
		}
		
		if (isInterpolatingRotation == true) {
			cam.transform.rotation = Quaternion.Lerp(cameraTransform.rotation, this.cameraTargetRotation, ConstantTime.deltaTime * rotationDamping);
			
			if (this.cameraTransform.rotation == this.cameraTargetRotation) {
				isInterpolatingRotation = false;
			}
		}
	}
	
	public void OnEnterIngame() {
		if(GameModule.isInTutorialMode()){
			this.zoomToPlayer();
			this.followPlayer = true;
		}
	}
	
	public void OnStartCountDown() {
		if(GameModule.fpsMode){
			// First-person mode gets a wider field of view and half the far clip distance of the
			// third-person view.
			cam.fieldOfView = 85.0f;
			cam.farClipPlane = 100f;
		}else{
			cam.fieldOfView = 60f;
			cam.farClipPlane = 200f;
		}
			
		
		this.zoomToSpawnPoint();
		this.zoomToPlayer();
		this.followPlayer = true;
	}
	
	public void OnExitIngame() {
		this.followPlayer = false;
	}
	
	public void OnTutorialEnter() {
		this.zoomToSpawnPoint();
	}
	//Zoom In Effect
	public void zoomToSpawnPoint() {
		// cameraPointPlayer.position acts as an offset added to the spawn point's position;
		// rotation is not changed here.
		this.cameraTargetPosition = this.cameraPointPlayer.position + GameObject.Find("-SpawningPoint").transform.position;
		
		this.isInterpolatingMovement = true;
		this.movementDamping = 7f;
	}
	//Zoom In Effect
	private void zoomToPlayer() {
		if(this.playerRef == null){
			// The first player is looked up lazily and cached, because players may not exist yet
			// when Start runs.
			this.playerRef = GameModule.instance.players[0];
		}
		
		this.cameraTargetPosition = this.cameraPointPlayer.position;
		
		if(playerRef != null && playerRef.character != null){
			// Without a character, the target is just the offset itself. Example: offset (0, 10,
			// -8) and a character at (5, 0, 0) give a target of (5, 10, -8).
			cameraTargetPosition += playerRef.character.transform.position;
		}
				
		this.isInterpolatingMovement = true;
		this.movementDamping = 7f;
		
		this.cameraTargetRotation = this.cameraPointPlayer.rotation;
		this.isInterpolatingRotation = true;
		this.rotationDamping = 7f;
		
		if(GameModule.fpsMode){
			if(this.cameraTargetTransform == null && playerRef != null && playerRef.character != null){
				// The first-person target is found once and cached; until a character exists,
				// nothing is snapped.
				this.cameraTargetTransform = this.playerRef.character.GetComponentInChildren<FpsCameratarget>().transform;
			}
			
			if(this.cameraTargetTransform != null){
				this.cameraTransform.position = this.cameraTargetTransform.position;
				this.cameraTransform.rotation = this.cameraTargetTransform.rotation;
			}
			return;
		}
		
	}

	//Zoom In Effect
	private void zoomToMenu() {
		this.cameraTargetPosition = this.cameraPointMenu.position;
		this.isInterpolatingMovement = true;
		this.movementDamping = 4f;

		this.cameraTargetRotation = this.cameraPointMenu.rotation;
		this.isInterpolatingRotation = true;
		this.rotationDamping = 4f;
	}
}
