using UnityEngine;
using System;

/// <summary>
/// Attaches one weapon prefab, loaded by name from Resources/MeleeWeapons, under weaponBone.
/// </summary>
public class PlayerWeaponSelector : MonoBehaviour 
{
	public static readonly string GOLF_CLUB = "GolfClub";
	public static readonly string HAMMER = "Hammer";
	public static readonly string BAT = "Bat";
	public static readonly string HAMMER_LARGE = "HammerLarge";
	public static readonly string INFLATABLE_BAT = "InflatableBat";
	public static readonly string FIREAXE = "FireAxe";
	public static readonly string BASTARD_SWORD = "BastardSword";
	public static readonly string KATANA = "Katana";
	public static readonly string LIGHTBLADE = "LightBlade";
	public static readonly string CHAINSAW = "ChainSaw";
	public static readonly string MINIGUN = "MiniGun";
	
	public GameObject weaponBone;
	
	private GameObject weaponObject;
	
	public Weapon addWeapon(string _weapontype)
	{
		// Ignore the addWeapon call if ...
		// ... the model doesn't have a WeaponBone slot (meaning model has no weapons support defined).
		if (weaponBone == null) { return null; }

		// Any earlier weapon is removed first, so only one is ever attached.
		removeWeapon();

		if (_weapontype == String.Empty) 
		{	// We can use empty string as a command to remove the current weapon.
			return null;
		}

		weaponObject = (GameObject)Instantiate((GameObject)Resources.Load("MeleeWeapons/"+_weapontype), Vector3.zero, Quaternion.identity);
		weaponObject.transform.parent = weaponBone.transform;
		weaponObject.transform.localPosition = Vector3.zero;
		weaponObject.transform.localRotation = Quaternion.identity;
		// Fixed turn from prefab axes to bone axes. Each model relies on this exact offset.
		weaponObject.transform.Rotate(new Vector3(0, -90, 90));

		return weaponObject.GetComponent<Weapon>();
	}
	
	public void removeWeapon()
	{
		Destroy(weaponObject);
	}
}
