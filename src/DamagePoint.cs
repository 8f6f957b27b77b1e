using UnityEngine;


/// <summary>
/// Base for weapon hit areas: holds radius, force and collision masks, and gives damage helpers
/// that subclasses call from their own ApplyForces. Damage goes to every AbstractHealth under a
/// rigidbody, either flat or scaled by distance from ForcePoint against the squared radius. Awake
/// raises force in two game modes, sets ForcePoint to this transform, computes the radius and
/// subscribes to the size power-up. That power-up sets sizemulitplier to 2 or 1 and recomputes the
/// radius, and OnDestroy unsubscribes. Subclasses raise ApplyingDamage through
/// dispatchApplyDamageEvent after a hit pass.
/// </summary>
public class DamagePoint : MonoBehaviour 
{
	[SerializeField]
	protected float radius;
	[SerializeField]
	protected float force = 10;
	protected float maxSqr;

	protected int damageCollisionMask = 8192;
	protected int impactCollisionMask = 1073152;

	protected Vector3 transformFixedPosition;
	protected Transform ForcePoint;

	public static float minForceValue = 1f;

	private string attackhitAudioName;

	protected int sizemulitplier = 1;

	public event System.Action ApplyingDamage;

	public virtual void Awake()
	{
		if(Lantalin.gameMode == GameMode.Pointless || Lantalin.gameMode == GameMode.Endless)
		{
			// The default 10 becomes 12 in these modes.
			force *= 1.2f;
		}

		ForcePoint = transform;
		transformFixedPosition = Vector3.zero;
		RecalculateSectors();
		PowerupSize.BonusSizeStarted += onDoubleSizeStart;
		PowerupSize.BonusSizeEnded += onDoubleSizeEnd;
	}

	private void onDoubleSizeStart()
	{
		sizemulitplier = 2;
		RecalculateSectors();
	}

	private void onDoubleSizeEnd()
	{
		sizemulitplier = 1;
		RecalculateSectors();
	}

	public virtual void RecalculateSectors()
	{
		// Example: x scale 4 gives radius 2 and maxSqr 4, or radius 4 and maxSqr 16 under the
		// power-up.
		radius = transform.localScale.x / 2 * sizemulitplier;
		maxSqr = radius * radius;
	}
	
	/// <summary>
	/// Same per-layer rule as the instance overload, but with the force passed in: layer 14 gets a
	/// tenth and layer 20 is clamped to 0..1000.
	/// </summary>
	public static float getForce(Rigidbody c, float _force)
	{
		if(c.gameObject.layer == 14)
		{
			return _force / 10;
		}
		else if(c.gameObject.layer == 20)
		{
			return Mathf.Clamp(_force, 0, 1000);
		}
		else
		{
			return _force;
		}
	}
	
	public float getForce(Rigidbody c)
	{
		if(c.gameObject.layer == 14)
		{
			return force / 10;
		}
		else if(c.gameObject.layer == 20)
		{
			return Mathf.Clamp(force, 0, 1000);
		}
		else
		{
			return force;
		}
	}

	public void setAttackAudioWeaponName(string _name)
	{
		attackhitAudioName = "AttackHit_" + _name;
	}
	
	public virtual void ApplyForces(int maxDamage, FallofType _fallof)
	{
		
	}


	protected virtual void ApplyDamage(Rigidbody c, FallofType _fallof, int damage)
	{
		if(_fallof ==  FallofType.Constant)
		{
			ApplyConstantDamage(c, damage);
		}
		else
		{
			ApplyLinearDamage(c, damage, _fallof);
		}
	}


	protected void dispatchAudioEffect()
	{
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, attackhitAudioName));
	}


	protected void dispatchApplyDamageEvent()
	{
		if(ApplyingDamage != null)
		{
			ApplyingDamage();
		}
	}


	protected void ApplyConstantDamage(Rigidbody c, int damage)
	{
		ApplyDamages(c, damage);
	}
	
	
	private void ApplyDamages(Rigidbody c, int damage)
	{
		AbstractHealth[] comps = c.GetComponentsInChildren<AbstractHealth>();
		
		// Bodies with no health component take no damage.
		if(comps == null || comps.Length < 1)
		{
			return;
		}

		foreach(var comp in comps)
		{
			comp.changeHealthBy(-damage);
		}
	}


	protected void ApplyLinearDamage(Rigidbody c, int _damage, FallofType _falloff)
	{
		ApplyLinearDamage(c, getPositionFalloff(c), _damage, _falloff);
	}


	protected void ApplyLinearDamage(Rigidbody c, float fallof, int _damage, FallofType _type)
	{
		float percentageValue = Fallof.getFallofMultiplier(_type) * _damage;
		
		// Full damage at a distance ratio of 0, falling to the type's fraction at 1 or more, since
		// Mathf.Lerp clamps. Example: a fraction of 0.25, damage 100 and a ratio of 0.5 give 62.5,
		// which rounds to 62 for each health component.
		float finalValue = Mathf.Lerp(_damage, percentageValue, fallof);

		AbstractHealth[] comps = c.GetComponentsInChildren<AbstractHealth>();
		
		if(comps == null || comps.Length < 1)
		{
			return;
		}
		
		foreach(var comp in comps)
		{
			comp.changeHealthBy(-Mathf.RoundToInt(finalValue));
		}
	}

	protected float getPositionFalloff(Rigidbody c)
	{
		// Squared distance from ForcePoint to the body's nearest bounds point over maxSqr. It is 0
		// at ForcePoint, 1 at the radius, and can exceed 1.
		float dis = Vector3.SqrMagnitude(ForcePoint.position - c.ClosestPointOnBounds(ForcePoint.position));
		return dis / maxSqr;
	}
    
    public virtual void OnDestroy()
	{
		PowerupSize.BonusSizeStarted -= onDoubleSizeStart;
		PowerupSize.BonusSizeEnded -= onDoubleSizeEnd;
	}
}
