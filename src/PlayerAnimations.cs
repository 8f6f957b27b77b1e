/*
 * Drives the character's legacy Animation component from gameplay calls and from global events.
 * walk and idle choose the looping state to return to, and they crossfade to it unless a frenzy or
 * swing is under way; swingOnce plays the weapon's clip directly. Start sorts the mesh's clips
 * into attack clips and the rest. Speed events then scale attack clips by the attack modifier, and
 * the other clips by the movement modifier times a size factor that a super-size bonus lowers.
 */
using Object = UnityEngine.Object;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PlayerAnimations : MonoBehaviour
{
    private enum SelectionOption
    {
        Any,
        OnlyListed,
        ExcludingListed
    }

    private enum AnimationListSelection
    {
        All,
        AttackOnly,
        SpeedOnly
    }

    [SerializeField]
    private GameObject animatedMesh;

    /// <summary>
    /// Clips with these exact names count as attack clips for speed scaling.
    /// </summary>
    static readonly List < string > ATTACK_ANIMATION_LIST = new List < string > ( new string[] { "Swing1", "Swing2", "Swing3", "Baseball1", "Baseball2", "Baseball3", "Hammer1", "Hammer2", "Hammer3", "Lightblade1", "Lightblade2", "Lightblade3", "Axe1", "Axe2", "Axe3", "chainsaw1", "MiniGun1" } );

    private PlayerSpeed speedControl;
    
    private AnimationState attackAnimation;
    private AnimationState IdleAnimationState;

    private string walkAnimationName = "Idle";

    private Boolean frenzy;
    private Boolean isSwinging;

    private List<AnimationState> speedOnlyStates;
    private List<AnimationState> attackOnlyStates;

    private Single sizeMultiplier = 1f;
    private Single speedModifier = 1f;

    void Awake ()
    {
		Frenzy.FrenzyStarted += OnFrenzyEnter;
        Frenzy.FrenzyEnded += OnFrenzyEnd;

        speedControl = GetComponent < PlayerSpeed > ();
        // Removing the handler before adding it keeps a single subscription even if it was already
        // attached.
        speedControl.attackAnimationSpeedChange -= onAttackSpeedChange;
        speedControl.attackAnimationSpeedChange += onAttackSpeedChange;

		speedControl.movementAnimationSpeedChange -= onMovementSpeedChange;
		speedControl.movementAnimationSpeedChange += onMovementSpeedChange;

        PowerupSize.BonusSizeStarted += onSuperSizeStarted;
        PowerupSize.BonusSizeEnded += onSuperSizeEnded;
    }

    public void setWalkAnimationName ( String name )
    {
        // A null name falls back to WalkForward, and the chosen clip is then set to loop.
        if ( name == null )
            name = "WalkForward";

        walkAnimationName = name;
        animatedMesh.animation[walkAnimationName].wrapMode = WrapMode.Loop;
    }

    private void setStates ()
    {
        speedOnlyStates = new List<AnimationState> ();
        attackOnlyStates = new List<AnimationState> ();

        // Idle goes into neither list, so speed events never change its speed. The lists are built
        // here, during Start, so they exist only from then on.
        foreach ( AnimationState state in animatedMesh.animation  )
            if ( state.name != "Idle" ) 
            {
                if ( ATTACK_ANIMATION_LIST.Contains ( state.name ) )
                    attackOnlyStates.Add(state);
                else
                    speedOnlyStates.Add(state);
            }
    }

	void Start () 
	{
        // Every clip plays once by default; only idle, walk, Whirlwind, MiniGun1 and chainsaw1 are
        // then switched to loop.
        animatedMesh.animation.wrapMode = WrapMode.Once;
        gameObject.BroadcastMessage ( "enableWeapon", false, SendMessageOptions.DontRequireReceiver );

        animatedMesh.animation["Idle"].wrapMode = WrapMode.Loop;
        animatedMesh.animation[walkAnimationName].wrapMode = WrapMode.Loop;
        
        animatedMesh.animation["Whirlwind"].wrapMode = WrapMode.Loop;
        animatedMesh.animation["MiniGun1"].wrapMode = WrapMode.Loop;
        animatedMesh.animation["chainsaw1"].wrapMode = WrapMode.Loop;

        setStates ();
	}

    void OnDestroy ()
    {
        speedControl.attackAnimationSpeedChange -= onAttackSpeedChange;
        speedControl.movementAnimationSpeedChange -= onMovementSpeedChange;

        PowerupSize.BonusSizeStarted -= onSuperSizeStarted;
        PowerupSize.BonusSizeEnded -= onSuperSizeEnded;

		Frenzy.FrenzyStarted -= OnFrenzyEnter;
        Frenzy.FrenzyEnded -= OnFrenzyEnd;
    }

    public void walk ()
    {
        // While swinging or in a frenzy, only the target state is stored. No crossfade happens
        // until walk or idle is called again outside those states.
        IdleAnimationState = animatedMesh.animation[ walkAnimationName ];

        if ( !isSwinging && !frenzy )
            moveToIdleState ();
    }

    public void idle ()
    {
        IdleAnimationState = animatedMesh.animation[ "Idle" ];

        if ( !isSwinging && !frenzy )
            moveToIdleState ();
    }

    public void swingOnce ( Weapon _weapon )
    {
        // Play switches to the weapon's clip at once instead of crossfading. With no clip, only a
        // log line is written.
        if ( _weapon.currentAnimation () != null )
            animatedMesh.animation.Play ( _weapon.currentAnimation ().name );
        else
            Debug.Log ( "no animation" );
    }
    
    private void moveToIdleState ()
    {
        if ( frenzy )
            return;

        animatedMesh.animation.CrossFade ( IdleAnimationState.name );
    }

    private void setSpeedMultiplierForAnimations ( Single _multiplier, AnimationListSelection _option )
    {
        // Attack clips take the multiplier as it is, and other clips also take sizeMultiplier. Any
        // other option leaves speeds unchanged.
        if ( _option == AnimationListSelection.AttackOnly )
            updateAnimationSpeed ( attackOnlyStates, _multiplier );

        if ( _option == AnimationListSelection.SpeedOnly )
            updateAnimationSpeed ( speedOnlyStates, _multiplier * sizeMultiplier );
    }

    private void updateAnimationSpeed ( List < AnimationState > states,  Single multiplier )
    {
        for ( Int32 i = states.Count - 1; i > -1; i-- )
            states[i].speed = multiplier;
    }

    private void updateSpeedMultipliers ()
    {
        updateAnimationSpeed ( speedOnlyStates, speedModifier * sizeMultiplier );
    }

    private void onAttackSpeedChange ( Single _speedModifier )
    {
        setSpeedMultiplierForAnimations ( _speedModifier, AnimationListSelection.AttackOnly );
    }

    private void onMovementSpeedChange ( Single _speedModifier )
    {
        // The movement modifier is kept so that size changes can reapply it later.
        speedModifier = _speedModifier;
        setSpeedMultiplierForAnimations ( _speedModifier, AnimationListSelection.SpeedOnly );
    }

    private void onSuperSizeStarted ( )
    {
        // The size bonus slows non-attack clips: 1/1.5 ≈ 0.667, so a movement modifier of 1.2
        // gives those clips a speed of 0.8.
        sizeMultiplier = ( 1f / 1.5f );

        updateSpeedMultipliers (); 
    }

    private void onSuperSizeEnded ( )
    {
        sizeMultiplier = 1f;

        updateSpeedMultipliers ();
    }

    private void OnFrenzyEnter()
    {
        frenzy = true;
        animatedMesh.animation.Play ( "Whirlwind" );
    }

    private void OnFrenzyEnd()
    {
        // This only clears the flag; the clip played after a frenzy comes from the next walk or
        // idle call.
        frenzy = false;
    }   
}
