/*
 * Runs a melee weapon's attack chain. Attack starts the first attack or queues the next one in the
 * cycle. ApplyAttack starts two coroutines: one plays the swing sound and applies damage at the
 * attack's hit frame, and the other clears the current attack after its animation and raises
 * AttackCompleted, saying whether an attack is queued, after which ComboAttack can dequeue that
 * attack. Timings scale with the animation speed reported by the root's PlayerSpeed, and damage
 * scales with a multiplier set by the size powerup and the game mode. BindDamagePointsToPlayer
 * must run before attacks so that each attack uses a damage point attached to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField]
    private AnimationClip overrideWalkAnimationName;
    // Multiplier for weapon animation speed.
    [SerializeField]
    private float weaponSpeedModifier = 1f;
    [SerializeField]
    protected float weaponMovementSpeedModifier = 1f;
    [SerializeField]
    protected Attack[] attacks;
    private float attackSpeedModifier;
    protected PlayerSpeed speedController;
    protected Attack currentAttack;
    protected List<GameObject> damagePoints;
    /// <summary>
    /// Holds at most one pending attack, because Attack enqueues only when the queue is empty.
    /// </summary>
    private Queue<Attack> attackQueue;
    private float attackWillEnd;
    /// <summary>
    /// timeToHit and attackWillEnd hold absolute times, recorded when the hit and end coroutines
    /// start.
    /// </summary>
    private float timeToHit;
    private int currentAttackIndex;
    protected bool alreadyDestroyed;
    protected string weaponName;
    protected string weaponAudioName;
    private FrenzyWeaponCollideAttack frenzyCollider;
    public float damageMultiplier = 1f;

    public event System.Action<bool> AttackCompleted;

    void Awake()
    {
        attackQueue = new Queue<Attack>(2);
        attackSpeedModifier = 1;
        // Drops the last 7 characters of the object's name, so "Sword(Clone)" gives "Sword"; a
        // name shorter than 7 characters makes Substring throw.
        weaponName = gameObject.name.Substring(0, gameObject.name.Length - 7);
        weaponAudioName = weaponName + "Swing";
        frenzyCollider = GetComponentInChildren<FrenzyWeaponCollideAttack>();
    }

    public string getWalkAnimationName()
    {
        if (overrideWalkAnimationName == null) { return null; }
        return overrideWalkAnimationName.name;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        speedController = transform.root.GetComponent<PlayerSpeed>();
        // Removing the handler before adding it keeps it subscribed only once on this PlayerSpeed.
        speedController.attackAnimationSpeedChange -= onAnimationSpeedChange;
        speedController.attackAnimationSpeedChange += onAnimationSpeedChange;
        speedController.weaponSpeedModifier = weaponSpeedModifier;
        speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
        PowerupSize.BonusSizeStarted += onSuperSize;
        PowerupSize.BonusSizeEnded += onSuperSizeEnd;
        GameModule.gameEnded += AbortAttack;
        // Modes other than Normal deal 0.8 times the damage.
        if (Lantalin.gameMode != GameMode.Normal)
            damageMultiplier = 0.8f;
        frenzyCollider.enableWeapon(false);
    }
    public virtual void registerButtonReleased()
    {

    }
    void onSuperSize()
    {
        // Super size sets 3 regardless of the mode, and when it ends the multiplier returns to 1,
        // or to 0.8 outside Normal mode.
        damageMultiplier = 3;
    }
    void onSuperSizeEnd()
    {
        damageMultiplier = 1;
        if (Lantalin.gameMode != GameMode.Normal)
            damageMultiplier = 0.8f;
    }
    void onAnimationSpeedChange(float _newAnimationSpeedModifier)
    {
        attackSpeedModifier = _newAnimationSpeedModifier;
    }
    public virtual void BindDamagePointsToPlayer(Transform player)
    {
        damagePoints = new List<GameObject>();
        foreach (Attack attack in attacks)
        {
            // Each attack gets one helper object, and both the helper and any damage point
            // instance are listed in damagePoints so that OnDestroy removes them.
            GameObject helper = new GameObject("Helper");
            helper.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            damagePoints.Add(helper);

            if (attack.damagePoint != null)
            {
                DamagePoint new_damage_point = Instantiate(attack.damagePoint) as DamagePoint;
                new_damage_point.transform.parent = helper.transform;
                new_damage_point.setAttackAudioWeaponName(weaponName);
                damagePoints.Add(new_damage_point.gameObject);
                // The attack now refers to this instance, which ApplyDamage later uses.
                attack.damagePoint = new_damage_point;
            }
            // Parenting the helper and then zeroing its local pose places it at the player's
            // origin and orientation.
            helper.transform.parent = player;
            helper.transform.localPosition = Vector3.zero;
            helper.transform.localRotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// Perform combo attack if the last Attack can be interrupted
    /// </summary>
    public virtual void ComboAttack()
    {
        if (attacks.Length > 1)
        {
            // Queue.Dequeue throws when nothing is queued, so this relies on Attack having queued
            // the next attack.
            currentAttack = attackQueue.Dequeue();
            ApplyAttack();
        }
        else
        {
            // With a single attack there is no combo, so any pending input is dropped.
            attackQueue.Clear();
        }
    }
    public bool allowMoment()
    {
        if (currentAttack == null)
            return true;
        return currentAttack.canMove;
    }
    public virtual void Attack()
    {
        if (currentAttack == null)
        {
            currentAttackIndex = 0;
            currentAttack = attacks[currentAttackIndex];
            ApplyAttack();
        }
        else if (attackQueue.Count < 1 && attacks.Length > 1)
        {
            attackQueue.Enqueue(attacks[getNextAttackIndex()]);
        }
    }
    public virtual void AbortAttack()
    {
        StopAllCoroutines();
        attackQueue.Clear();
        currentAttackIndex = 0;
        currentAttack = null;
    }

    void ApplyAttack()
    {
        if (alreadyDestroyed) { return; }
        // The hit frame is counted at 60 frames per second and divided by the speed modifier:
        // frame 30 at modifier 1 gives 0.5 s, and at modifier 2 gives 0.25 s.
        float time = ((1f / attackSpeedModifier) * currentAttack.animationFrame) / 60.0f;
        StartCoroutine(ExecuteHit(time));
        // The attack ends after the clip length divided by the modifier, plus 0.01 s: a 1.2 s clip
        // at modifier 1.5 ends after 0.81 s.
        StartCoroutine(Complete((1f / attackSpeedModifier) * currentAnimation().length + 0.01f));
    }

    int getNextAttackIndex()
    {
        currentAttackIndex++;
        // Wraps around the attack list, so with 3 attacks the index runs 1, 2, 0.
        if (currentAttackIndex == attacks.Length)
        {
            currentAttackIndex = 0;
        }
        return currentAttackIndex;
    }

    IEnumerator Complete(float delay)
    {
        attackWillEnd = Time.time + delay;
        yield return new WaitForSeconds(delay);
        // Clearing currentAttack makes the next Attack call start again from index 0.
        currentAttack = null;
        dispatchAttackComplete(attackQueue.Count != 0);
    }

    protected void dispatchAttackComplete(bool hasQueuedAttack)
    {
        if (AttackCompleted != null) { AttackCompleted(hasQueuedAttack); }
    }

    void OnPauses()
    {
        Debug.LogError("Not implemented");
    }
    void Resumes()
    {
        if (currentAttack != null)
        {
            // Subtracting the current time turns the stored absolute hit and end times into
            // remaining delays.
            timeToHit -= Time.time;
            attackWillEnd -= Time.time;
        }
        StartCoroutine(ExecuteHit(timeToHit));
        StartCoroutine(Complete(currentAnimation().length));
    }

    IEnumerator ExecuteHit(float delay)
    {
        // Records the absolute hit time, which Resumes later reads.
        timeToHit = Time.time + delay;
        yield return new WaitForSeconds(delay);
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, weaponAudioName));
        ApplyDamage();
    }

    public virtual AnimationClip currentAnimation()
    {
        if (currentAttack == null) { return null; }
        return currentAttack.animation;
    }

    protected virtual void OnDestroy()
    {
        // Set first so that coroutines still pending and reaching ApplyAttack or ApplyDamage do
        // nothing afterwards.
        alreadyDestroyed = true;
        GameModule.gameEnded -= AbortAttack;
        speedController.attackAnimationSpeedChange -= onAnimationSpeedChange;
        AbortAttack();
        if (damagePoints != null)
        {
            for (int i = 0; i < damagePoints.Count; i++)
            {
                // This destroys both the helpers and the damage point instances created in
                // BindDamagePointsToPlayer.
                Object.Destroy(damagePoints[i]);
                damagePoints[i] = null;
            }
        }
        PowerupSize.BonusSizeStarted -= onSuperSize;
        PowerupSize.BonusSizeEnded -= onSuperSizeEnd;
        attackQueue.Clear();
        attackQueue = null;
        damagePoints = null;
    }

    void ApplyDamage()
    {
        if (alreadyDestroyed) { return; }
        if (currentAttack == null || currentAttack.damagePoint == null) { return; }
        // Rounds the scaled damage to the nearest integer: 25 × 0.8 gives 20, and 7 × 0.8 = 5.6
        // gives 6.
        int damage = Mathf.RoundToInt(currentAttack.damage * damageMultiplier);
        currentAttack.damagePoint.ApplyForces(damage, currentAttack.damagaFallofType);
    }

    public void enableFrenzyAttack(bool _enable)
    {
        frenzyCollider.enableWeapon(_enable);
    }
}
