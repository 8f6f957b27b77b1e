/*
 * Holds one attack's serialized settings: its animation and frame, damage point, damage amount,
 * falloff type, and whether moving is allowed.
 */
using System;
using UnityEngine;

[Serializable]
public class Attack
{
	[SerializeField]
	public int animationFrame;
	
	[SerializeField]
	public AnimationClip animation;
	
	[SerializeField]
	public DamagePoint damagePoint;
	
	[SerializeField]
	public int damage;

	[SerializeField]
	public FallofType damagaFallofType;
	
	[SerializeField]
	public Boolean canMove = true;
}
