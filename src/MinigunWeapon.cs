using System.Collections;
using UnityEngine;

/// <summary>
/// Repeating-fire weapon: Attack slows the player, enables the ProjectileLauncher and starts a loop
/// that calls the first attack's damage point every 0.08 seconds until release or abort stops it.
/// BindDamagePointsToPlayer casts that damage point to CapsuleCastDamagePoint and gives it the
/// child launcher, so it must be that type. Release restores speed, disables the launcher and
/// reports the attack complete.
/// </summary>
public class MinigunWeapon : Weapon
{

	private ProjectileLauncher launcher;
	
	[SerializeField]
	private float onAttackMoveSpeedModifier = 0.5F;

	

	public override void Attack()
	{
		speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier * onAttackMoveSpeedModifier;
		Lantalin.dispatchEvent(new PEventObject(PEvent.MiniGunStarted));
		
		// Stopping first means repeated Attack or ComboAttack calls leave only one fire loop
		// running.
		StopAllCoroutines();
		StartCoroutine(attack());
		launcher.enabled = true;
	}

	public override void ComboAttack()
	{
		Attack();
	}

	protected override void OnDestroy()
	{
		Lantalin.dispatchEvent(new PEventObject(PEvent.MiniGunEnded));
		base.OnDestroy();
	}


	public override void AbortAttack()
	{
		launcher.enabled = false;
		speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
		Lantalin.dispatchEvent(new PEventObject(PEvent.MiniGunEnded));
		StopAllCoroutines();
	}

	private IEnumerator attack()
	{
		while(true)
		{
			attacks[0].damagePoint.ApplyForces(attacks[0].damage, attacks[0].damagaFallofType);
			// About 12.5 damage passes per second.
			yield return new WaitForSeconds(0.08f);
		}
	}

	public override void BindDamagePointsToPlayer(Transform player)
	{
		currentAttack = attacks[0];
		base.BindDamagePointsToPlayer(player);
		CapsuleCastDamagePoint damagePoint = (CapsuleCastDamagePoint)attacks[0].damagePoint;
		launcher = gameObject.GetComponentInChildren<ProjectileLauncher>();
		damagePoint.launcher = launcher;
		launcher.enabled = false;
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void registerButtonReleased()
	{
		onAttackEnd();
	}

	private void onAttackEnd()
	{
		StopAllCoroutines();
		launcher.enabled = false;
		speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
		Lantalin.dispatchEvent(new PEventObject(PEvent.MiniGunEnded));
		dispatchAttackComplete(false);
	}
}
