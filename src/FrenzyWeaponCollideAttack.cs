/*
 * Trigger weapon: each collider entering takes damage through the PropHealth on its rigidbody. The
 * body is then thrown by an explosion force centred 2 units below this object. The size power-up
 * triples damage and force until it ends, and enableWeapon switches the collider.
 */
using UnityEngine;

public class FrenzyWeaponCollideAttack : MonoBehaviour
{
	private static Vector3 forceAddition = new Vector3(0, -2.0f, 0);
	private Transform m_transform;
	
	[SerializeField]
	private float damage = 200;
	[SerializeField]
	private float force = 160;
	private float damageMultiplier = 1;

	private void Awake()
	{
		m_transform = transform;
		PowerupSize.BonusSizeStarted += onDoubleSize;
		PowerupSize.BonusSizeEnded += onDoubleSizeEnded;
	}

	private void OnDestroy()
	{
		PowerupSize.BonusSizeStarted -= onDoubleSize;
		PowerupSize.BonusSizeEnded -= onDoubleSizeEnded;
	}
	
	private void OnTriggerEnter(Collider _other)
	{
		// Negative so changeHealthBy subtracts: the default 200 becomes -200, or -600 under the
		// power-up.
		int damageInt = Mathf.RoundToInt(-damage * damageMultiplier);

		var health = _other.attachedRigidbody != null ? _other.attachedRigidbody.GetComponent<PropHealth>() : null;

		if(health != null)
		{
			health.changeHealthBy(damageInt);
		}
		
		if(_other.attachedRigidbody != null)
		{
			if(_other.gameObject.activeSelf)
			{
				_other.attachedRigidbody.AddExplosionForce(force*damageMultiplier, transform.position + forceAddition, 30.0f, 1f, ForceMode.Impulse);
			}
		}
	}
	
	private void onDoubleSize()
	{
		damageMultiplier = 3;
	}
	
	private void onDoubleSizeEnded()
	{
		damageMultiplier = 1;
	}
	
	public void enableWeapon(bool _isEnabled)
	{
		m_transform.collider.enabled = _isEnabled;
	}
}
