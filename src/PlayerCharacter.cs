/*
 * Connects input to one player character: Move, Stop, Look, Attack and release are forwarded to
 * the movement, weapon and animation components found in Awake. Attack needs a weapon set by
 * SetWeapon and locks movement as far as the weapon allows. The weapon's AttackCompleted callback
 * unlocks movement and then either chains a queued combo or returns to walk or idle. Static frenzy
 * and super-size events switch the weapon mode and tween the scale. In first-person mode, Update
 * turns the stored joystick into rotation and movement every frame.
 */
using Object = UnityEngine.Object;
using System;
using System.Collections;
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    public event Action attackEvent;
    public event Action attackButtonReleaseEvent;

    private PlayerAnimations animations;
    private PlayerMovement movement;
    private Weapon currentWeapon;
    private PlayerWeaponSelector weaponSelector;

    private Boolean attacking;
    private Boolean moving;
    /// <summary>
    /// At joystick x = 1 the turn rate is about 182 degrees per second: (1 - 0.2)^4 × 1.2 ≈ 0.49,
    /// and 0.49 × 370 ≈ 182.
    /// </summary>
    private Single fpsRotateMultiplier = 370;

	private Hashtable tweenLargeArgs;
	private Hashtable tweenSmallArgs;

    private Transform fpsHelperTransform;

    private Vector2 joystick;

    private ToggleTrailRenderer trail;

	void Awake ()
    {
        if ( GameModule.fpsMode )
        {
            createFpsHelper ();
        }

		// Both tweens share the name sizeTween and ignore time scale. Growing to 1.5 takes 1
		// second, and shrinking back to 1 takes 0.7 seconds.
		tweenLargeArgs = new Hashtable ();
		tweenSmallArgs = new Hashtable ();
		
		tweenLargeArgs.Add ( "scale", Vector3.one * 1.5f );
		tweenSmallArgs.Add ( "scale", Vector3.one );

		tweenLargeArgs.Add ( "ignoretimescale", true );
		tweenSmallArgs.Add ( "ignoretimescale", true );
		
		tweenLargeArgs.Add ( "time", 1f );
		tweenSmallArgs.Add ( "time", 0.7f );
		
		tweenLargeArgs.Add( "easetype", iTween.EaseType.elastic );
		tweenSmallArgs.Add( "easetype", iTween.EaseType.elastic );
		
		tweenLargeArgs.Add( "name", "sizeTween" );
		tweenSmallArgs.Add( "name", "sizeTween" );

        weaponSelector = GetComponentInChildren < PlayerWeaponSelector > ();
        animations = GetComponent < PlayerAnimations > ();
        movement = GetComponent < PlayerMovement > ();

		PowerupSize.BonusSizeStarted += onSuperSize;
        PowerupSize.BonusSizeEnded += onsuperSizeEnded;
	}

	private void onSuperSize () 
	{
		iTween.Stop( gameObject );

		iTween.ScaleTo(gameObject, tweenLargeArgs);
	}
	
	private void onsuperSizeEnded () 
	{
		Debug.Log ( "end supersize" );

        // The shrink tween runs only on an active object; an inactive one keeps its current scale.
        if ( gameObject != null )
            if ( gameObject.activeSelf )
            {
		        iTween.Stop ( gameObject );
		        iTween.ScaleTo ( gameObject, tweenSmallArgs );
            }
            
	}

	
	void Start ()
	{
        Frenzy.FrenzyStarted += onFrenzyEnter;
        Frenzy.FrenzyEnded += onFrenzyEnd;

        if ( GameModule.fpsMode )
            gameObject.GetComponentInChildren < SkinnedMeshRenderer > ().gameObject.layer = 31;
	}

	void OnDestroy ()
	{
        if ( currentWeapon != null )
            currentWeapon.AttackCompleted -= onAttackCompleted;

		iTween.Stop(gameObject);
        Frenzy.FrenzyStarted -= onFrenzyEnter;
        Frenzy.FrenzyEnded -= onFrenzyEnd;

		PowerupSize.BonusSizeStarted -= onSuperSize;
        PowerupSize.BonusSizeEnded -= onsuperSizeEnded;

        if ( fpsHelperTransform != null )
            GameObject.Destroy ( fpsHelperTransform.gameObject );
	}

    public void SetWeapon ( String weapon )
    {
        // Removing the old weapon first unhooks its handlers, so swapping weapons never leaves two
        // subscriptions.
        RemoveWeapon ();

        currentWeapon = weaponSelector.addWeapon ( weapon );
        currentWeapon.BindDamagePointsToPlayer ( transform );

		attackButtonReleaseEvent += currentWeapon.registerButtonReleased;

        currentWeapon.AttackCompleted += onAttackCompleted;

		//Quality settings
		trail = currentWeapon.GetComponentInChildren<ToggleTrailRenderer>();

		animations.setWalkAnimationName( currentWeapon.getWalkAnimationName() );

		// On devices with a performance tier below 3, the trail object is destroyed. Once it is
		// destroyed, Unity's overloaded equality makes the kept reference compare as null in
		// toggleTrail.
		if ( TheDevice.performanceTier < 3 && trail != null )
			GameObject.Destroy( trail.gameObject );
    }

	public void RemoveWeapon()
	{
        if ( currentWeapon != null )
        {
            currentWeapon.AttackCompleted -= onAttackCompleted;
            attackButtonReleaseEvent -= currentWeapon.registerButtonReleased;
            trail = null;
            GameObject.Destroy( currentWeapon.gameObject );
            currentWeapon = null;
        }
	}
	
    public void Attack ()
    {
        Attack ( false );
    }

    public void release ()
    {
        if ( attackButtonReleaseEvent != null )
            attackButtonReleaseEvent ();
    }

	public void Attack ( Boolean Combo )
	{
		// Attacks are ignored during a frenzy; otherwise currentWeapon must already have been set
		// by SetWeapon.
		if ( Frenzy.isInFrenzy () )
            return;

		attacking = true;

		toggleTrail ( true );

		if ( Combo ) 
			currentWeapon.ComboAttack ();
		else 
			currentWeapon.Attack ();

		// Movement stays as the weapon dictates until onAttackCompleted sets canMove back to true.
		movement.canMove = currentWeapon.allowMoment ();
		animations.swingOnce ( currentWeapon );			

        if ( attackEvent != null )
            attackEvent ();
    }

	public void Move ( Vector3 _direction )
	{
		movement.startMoving ( _direction );
		// Movement always starts, but the walk clip is requested only on the change from standing,
		// and not while attacking.
		if ( !moving && !attacking )
		{
			moving = true;
			animations.walk ();
		}
	}

	public void Stop ()
	{
		moving = false;
		movement.stopMoving ();
        joystick = Vector2.zero;

		// While an attack is running, the clip that follows it is chosen by onAttackCompleted
		// instead.
		if ( !attacking )
			animations.idle ();
	}

	public void Look ( Vector3 _rotation )
	{
		movement.setRotation ( _rotation );
	}

    private void toggleTrail ( Boolean toggle )
    {
        if ( trail != null )
            trail.toggleTrailRenderer ( toggle );
    }

    public void MoveFps ( Vector2 _joystick )
    {
        joystick = _joystick;

        if ( !moving && !attacking )
        {
            moving = true;
            animations.walk ();
        }
    }

    private void onFrenzyEnter ()
    {
        toggleTrail ( true );
        currentWeapon.enableFrenzyAttack ( true );
        // Any running attack is aborted and attacking is cleared. During the frenzy the character
        // may move but not rotate.
        currentWeapon.AbortAttack ();
        attacking = false;

        movement.canMove = true;
        movement.canRotate = false;
    }

    private void onFrenzyEnd ()
    {
        toggleTrail ( false );
        currentWeapon.enableFrenzyAttack ( false );
        movement.canRotate = true;

        // This depends on PlayerAnimations having already cleared its frenzy flag. Its handler is
        // subscribed in Awake, before this one is subscribed in Start, so it runs first; otherwise
        // walk and idle would not crossfade away from Whirlwind.
        if ( moving )
            animations.walk ();
        else
            animations.idle ();
    }

    /// <summary>
    /// Each easing maps a value in 0..1 onto start..end. For example, easeInQuart(0, 1.2, 0.5)
    /// gives 1.2 × 0.0625 = 0.075.
    /// </summary>
    private Single easeInQuart ( Single start, Single end, Single value ) 
    {
        end -= start;
        return end * value * value * value * value + start;
    }

    private Single easeInQuad ( Single start, Single end, Single value )
    {
        end -= start;
        return end * value * value + start;
    }

    /// <summary>
    /// easeOutQuad(0, 1, v) equals 2v - v², so half stick gives 0.75 and full stick gives 1.
    /// </summary>
    private Single easeOutQuad ( Single start, Single end, Single value )
    {
        end -= start;
        return -end * value * ( value - 2 ) + start;
    }

    /// <summary>
    /// Made when the character starts in first person, or on the first frame after key B turns
    /// first person on during a round.
    /// </summary>
    private void createFpsHelper ()
    {
        GameObject helper = new GameObject ( "rotationHelperFps" );

        helper.AddComponent < DrawForward > ();
        fpsHelperTransform = helper.transform;
        fpsHelperTransform.position = transform.position;
        // The helper's forward starts along the character's right axis, which is the same axis
        // Update moves along.
        fpsHelperTransform.LookAt ( transform.position + transform.right );
    }

    private void Update ()
    {
        if ( GameModule.fpsMode )
        {
            if ( fpsHelperTransform == null )
                createFpsHelper ();

            // Joystick x within ±0.2 is a dead zone. Beyond it, 0.2 is taken off so that turning
            // starts from zero; for example, x = 0.5 becomes 0.3.
            Single limiter = 0.2f;

            fpsHelperTransform.position = transform.position;

            Vector3 rotation = fpsHelperTransform.eulerAngles;

            Single angleDifference = joystick.x;

            if ( angleDifference > limiter || angleDifference < -limiter )
            {
                if ( angleDifference > limiter )
                    angleDifference += ( -limiter );
                else
                    angleDifference += limiter;

                Boolean neg = angleDifference < 0;
                angleDifference = easeInQuart ( 0, 1.2f, Mathf.Abs ( angleDifference ) );

                if ( neg )
                    angleDifference = -angleDifference;

                rotation.y += angleDifference * fpsRotateMultiplier * Time.deltaTime;

                fpsHelperTransform.eulerAngles = rotation;
            }

            movement.lookImmediatelyAt ( transform.position + ( fpsHelperTransform.forward * 2 ) );

            // Forward speed uses the magnitude of y on the ease-out curve and then restores the
            // sign. Movement runs every frame in this mode, so y = 0 gives a zero vector.
            Boolean negative = joystick.y < 0;
            Single forward = easeOutQuad ( 0, 1, Mathf.Abs ( joystick.y ) );

            if ( negative )
                forward = -forward;

            movement.startMoving ( transform.right * forward );
        }
    }

    private void onAttackCompleted ( Boolean hasQueuedAttacks )
    {
        // canMove is restored before the frenzy check, so movement unlocks even when the attack is
        // aborted.
        movement.canMove = true;

        if ( Frenzy.isInFrenzy () )
        {
            currentWeapon.AbortAttack ();
            return;
        }

        toggleTrail ( false );

        attacking = false;

        // A queued attack chains straight into a combo attack instead of walk or idle.
        if ( hasQueuedAttacks )
            Attack ( true );
        else if ( moving )
            animations.walk ();
        else
            animations.idle ();
    }
}
