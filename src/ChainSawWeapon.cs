/*
 * Drives a contact weapon: Attack slows the player and enables the child TriggerDamagePoint, and
 * releasing the button disables it, restores speed and reports the attack complete. Start keeps
 * the damage point off until the first attack. Events report started, idle, sawing and ended
 * states.
 */
using UnityEngine;

public class ChainSawWeapon : Weapon
{
    [SerializeField]
    private float onAttackMoveSpeedModifier = 0.5F;

    public override void Attack()
    {
        // Example: with a weapon modifier of 1 and the default 0.5, movement is halved while
        // sawing.
        speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier*onAttackMoveSpeedModifier;
        Lantalin.dispatchEvent(new PEventObject(PEvent.ChainSawSawing));
        currentAttack.damagePoint.enabled = true;
    }

    public override void ComboAttack()
    {
        Attack();
    }

    protected override void OnDestroy()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.ChainSawEnded));
        base.OnDestroy();
    }


    public override void AbortAttack()
    {
        speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
        if (currentAttack.damagePoint != null) currentAttack.damagePoint.enabled = false;
    }

    public override void BindDamagePointsToPlayer(Transform player)
    {
        currentAttack = attacks[0];
        // Replaces whatever damage point attacks[0] held with the child trigger, so damage comes
        // from that trigger's contact handling.
        currentAttack.damagePoint = gameObject.GetComponentInChildren<TriggerDamagePoint>();
    }

    protected override void Start()
    {
        base.Start();
        if (currentAttack.damagePoint != null) currentAttack.damagePoint.enabled = false;
        Lantalin.dispatchEvent(new PEventObject(PEvent.ChainSawStarted));
        Lantalin.dispatchEvent(new PEventObject(PEvent.ChainSawIdle));
    }

    public override void registerButtonReleased()
    {
        if (currentAttack.damagePoint != null) currentAttack.damagePoint.enabled = false;

        onAttackEnd();
    }

    private void onAttackEnd()
    {
        speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
        Lantalin.dispatchEvent(new PEventObject(PEvent.ChainSawIdle));
        dispatchAttackComplete(false);
    }
}
