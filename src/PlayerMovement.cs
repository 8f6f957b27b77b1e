using UnityEngine;
using System;

/// <summary>
/// Moves the player through a CharacterController each frame, smooths heading toward targetRotation
/// and movement toward targetMovement, and pins the height to a narrow band.
/// </summary>
public class PlayerMovement : MonoBehaviour 
{
	public bool canMove = true;				// Easily switch on or off player's movement capacity from outside.
	public bool canRotate = true;			// Easily switch on or off player's rotation capacity from outside.
	public bool isMoving { get; private set; }
	public bool isRotating { get; private set; }
	private bool isSpeedMultiplied;
	private bool isPaused;
	private PlayerSpeed speedController;
	public event Action startMovingEvent;
	public event Action stopMovingEvent;
	
	[SerializeField] private float movingSpeed;		// Changed on Inspector to determine player's movement speed.
	private const float m_rotateDiffMultiplier = 0.1f;// (Balance) Added difference in rotation lerping.
	private float speedMultiplier = 1.0f;			// Speed multiplier given from outside, such as Power ups.
	private CharacterController characterController;	
	private float angleChange = 0;					// How much player should rotate in one interval of time.
	private Vector3 speedMultipliedMovement = Vector3.zero;	// Speed-multiplied movement value.
	private Quaternion targetRotation = Quaternion.identity;// Where should player stand?
	private Vector3 movement = Vector3.zero;		// Player's actual movement per a tick.
	private Vector3 targetMovement = Vector3.zero;	// Where is player going? Player will go towards there. (Knows the direction)
	private Vector3 totalMovement = Vector3.zero;	// Includes external effects, such as impacts.
	private Vector3 speedMultipliedTotalMovement = Vector3.zero;// Includes external effects such as impacts AND speed multipliers.
	private Vector3 impactTargetMovement = Vector3.zero;	// Where should player move additionally because of an external impact? This is the target.
	private Vector3 impactMovement = Vector3.zero;		// Where is player going because of an external impact? Usually this is decreased in time, too.
	private Vector3 direction = Vector3.zero;		// Player's current movement direction. Relative to camera.
	private Transform m_transform;
	private float friction = 0.8f;
	private float defaultSpeed = 13f;
	private float cameraRotation = 45f;
	
	// Setup.
	private void Awake()
	{
		m_transform = this.transform;
		// Lower performance tiers get less friction, so the smoothed movement and turn speed
		// settle faster.
		if (TheDevice.performanceTier <= 2)
		{
			friction = 0.6f;
		}

		speedController = GetComponent<PlayerSpeed>();
		// Unsubscribing before subscribing keeps a handler from being added twice if Awake runs
		// again on the same instance.
		speedController.movementSpeedChange -= setSpeedMultiplier;
		speedController.movementSpeedChange += setSpeedMultiplier;
		Frenzy.FrenzyStarted -= OnFrenzyStart;
		Frenzy.FrenzyStarted += OnFrenzyStart;
		Frenzy.FrenzyEnded -= OnFrenzyEnd;
		Frenzy.FrenzyEnded += OnFrenzyEnd;
		characterController = gameObject.GetComponent<CharacterController>();
		// Seeds targetRotation from the current pose so the first frames don't lerp toward
		// identity.
		refreshRotation();
	}
	
	
	// Player physics management begins.
	private void Update()
	{
		if (isPaused) { return; }
		
		// Apply rotation change to rotation, without conducting any checks.
		// Assumption: Rotation change is already checked at FixedUpdate.
		if (GameModule.fpsMode || (canRotate && angleChange > 0.01f))
		{
			// A factor of 50 times deltaTime reaches 1 at about 50 fps, so at that rate the lerp
			// snaps straight to the target.
			m_transform.rotation = Quaternion.Lerp(m_transform.rotation, targetRotation, Time.deltaTime * 50f);
		}
		
		// Returning here still lets rotation run while movement is blocked.
		if (!canMove) { return; }
		
		// Apply movement change to movement, without conducting any checks.
		// Assumption: Movement change is already checked at FixedUpdate.
		totalMovement = movement + impactMovement;
		speedMultipliedMovement = speedMultiplier * targetMovement;
		speedMultipliedTotalMovement = speedMultipliedMovement + impactMovement;
		if (isSpeedMultiplied)
		{
			characterController.Move(Time.deltaTime * speedMultipliedTotalMovement);
		}
		else
		{	
			characterController.Move(Time.deltaTime * totalMovement);
		}
			
		
		// Ensure that player doesn't jump in Y-axis as a side effect.
		// Includes a threshold, too.
		if (m_transform.position.y < 0.001f || m_transform.position.y > 0.2f)
		{
			Vector3 temp = m_transform.position;
			temp.y = m_rotateDiffMultiplier;
			m_transform.position = temp;
		}
	}
	
	// Player physics will be handled under fixed update. 
	void FixedUpdate()
	{
		if (isPaused) { return; }
		
		if (canRotate)
		{
			float rotationDifference = Quaternion.Angle(targetRotation, m_transform.rotation);
			// Remove some velocity and increase speed.
			angleChange *= friction;
			angleChange += rotationDifference * m_rotateDiffMultiplier;
		}
		
		if (!canMove) { return; }
		
		// Calculate a rotating movement, basically a filtered movement 
		// abusing second order system.
		Vector3 xDisplayment = targetMovement - movement;
		movement *= friction;
		movement += xDisplayment;
		
		// The impact is applied and fades out by friction each step.
		impactMovement = impactTargetMovement;
		impactTargetMovement *= friction;
	}
	
	private void OnDestroy()
	{
		speedController.movementSpeedChange -= setSpeedMultiplier;
		Frenzy.FrenzyStarted -= OnFrenzyStart;
		Frenzy.FrenzyEnded -= OnFrenzyEnd;
	}
	
	private void setSpeedMultiplier(float _multiplier)
	{
		// Speed is rebuilt from defaultSpeed of 13 each time, so any value set through
		// setMovementSpeed is dropped on the next multiplier change. A multiplier of 1.8 gives
		// 23.4.
		movingSpeed = defaultSpeed * _multiplier;
	}
	
	public void startMoving(Vector3 _direction)
	{
		isMoving = true;
		// The start event fires even when canMove is false, so listeners such as sprinting still
		// start.
		if (startMovingEvent != null) { startMovingEvent(); }
		
		if (!canMove) { return; }
		
		if (GameModule.fpsMode == false) 
		{
			// Input is turned 45 degrees about the vertical axis to line up with the angled
			// camera. FPS mode uses the input as it is.
			direction = Quaternion.AngleAxis(cameraRotation, Vector3.up) * _direction;	// Rotate the input y degrees before do anything.
			targetMovement = movingSpeed * direction;
		} 
		else 
		{
			direction = _direction;
			targetMovement = movingSpeed * direction;
		}
	}
	
	public void stopMoving()
	{
		// The isMoving guard keeps stopMovingEvent from firing twice.
		if (!isMoving) { return; }
		if (stopMovingEvent != null) { stopMovingEvent(); }
		isMoving = false;
		targetMovement = Vector3.zero;
	}
	
	public void startRotating(Vector3 _rotation)
	{
		isRotating = true;
	}
	
	public void stopRotating()
	{
		isRotating = false;
	}
	
	public void setPosition(Vector3 _position)
	{
		m_transform.position = _position;
	}
	
	public void setRotationImmediately(Vector3 _rotation)
	{
		// The same 45 degree camera offset as the movement input is added to the requested
		// rotation.
		Quaternion rotation = Quaternion.Euler(_rotation) * Quaternion.AngleAxis(cameraRotation, Vector3.up);
		m_transform.rotation = rotation;
		targetRotation = rotation;
	}
	
	public void setRotation(Vector3 _rotation)
	{
		this.targetRotation = Quaternion.Euler(_rotation) * Quaternion.AngleAxis(cameraRotation, Vector3.up);
	}
	
	public void setRotationFps(Quaternion target)
	{
		this.targetRotation = target;
	}
	
	public void lookAt(Vector3 _targetPosition)
	{
		lookAt(_targetPosition, 0f);
	}
	
	public void lookAt(Vector3 _targetPosition, float _correction)
	{
		Vector3 lookVec = _targetPosition - m_transform.position;
		// Flattening the vector keeps the turn about the vertical axis only. If the target is
		// straight above or below, LookRotation gets a zero vector.
		lookVec.y = 0;
		Quaternion rotation = Quaternion.LookRotation(lookVec);
		// The -90 degree yaw offset lines the model's facing up with the look direction, and
		// _correction adds extra degrees.
		rotation.eulerAngles = rotation.eulerAngles + new Vector3(0, -90 + _correction, 0);
		
		targetRotation = rotation;
	}
	
	public void lookImmediatelyAt(Vector3 _targetPosition)
	{
		lookImmediatelyAt(_targetPosition, 0f);
	}
	
	public void lookImmediatelyAt(Vector3 _targetPosition, float _correction)
	{
		Vector3 lookVec = _targetPosition - m_transform.position;
		lookVec.y = 0;
		Quaternion rotation = Quaternion.LookRotation(lookVec);
		rotation.eulerAngles = rotation.eulerAngles + new Vector3(0, -90 + _correction, 0);
		m_transform.rotation = rotation;
		targetRotation = rotation;
	}
	
	public void refreshRotation()
	{
		targetRotation = transform.rotation;
	}
	
	public bool isRotationCompleteEnough()
	{
		float angle = Quaternion.Angle(m_transform.rotation, targetRotation);
		// Counts as done within 2 degrees, since the lerp only closes in on the target.
		return (angle < 2);
	}
	
	public void impact(Vector3 _impactForce)
	{
		impactTargetMovement = _impactForce;
	}
	
	public void die()
	{
		stopMoving();
		stopRotating();
		// Disabling the component stops Update and FixedUpdate, but event handlers stay
		// subscribed.
		enabled = false;
	}
	
	public void setMovementSpeed(float speed) 
	{
		movingSpeed = speed;
	}
	
	private void OnPauseGame() 
	{
		// Pausing also clears targetMovement, so on resume the player stays still until
		// startMoving is called again.
		isPaused = true;
		stopMoving();
	}
	
	private void OnResumeGame()
	{
		isPaused = false;
	}
	
	private void OnFrenzyStart() 
	{
		// Turning is locked for the length of a frenzy.
		canRotate = false;
	}
	
	private void OnFrenzyEnd() 
	{
		canRotate = true;
	}
}
