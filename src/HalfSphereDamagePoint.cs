using UnityEngine;

/// <summary>
/// Only hits on one side of local x, below dividerX, count, cutting the sphere in half.
/// </summary>
public class HalfSphereDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;
	
	private float dividerX;



	public override void Awake()
	{
		base.Awake();
		// Falloff and push are measured from a child named "ForcePoint", which must exist.
		ForcePoint = transform.FindChild("ForcePoint");
	}


	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach(Collider hitCollider in hitColliders)
		{
			Rigidbody c = hitCollider.attachedRigidbody;
			if(c != null)
			{
			    if(transform.InverseTransformPoint(getClosestPoint(c)).x < dividerX)
			    {
					ApplyDamage(c, _fallof, maxDamage);
					
					float forceModifier = Fallof.getFallOffToValue(forceFallof, getPositionFalloff(c), getForce(c));
					
					if(forceModifier > minForceValue)
					{
						Vector3 dir = getForceDirection(c);
						Vector3 dirr = (c.transform.position - ForcePoint.position).normalized;
						// A small upward part is forced so hit bodies never get pushed down into
						// the ground.
						if(dirr.y <= 0) dirr.y = 0.1f;
						Vector3 fin = (dirr + ForcePoint.forward) * forceModifier;

						if(c != null && c.gameObject.activeSelf)
						{
							c.AddForceAtPosition(fin, dir, ForceMode.Impulse);
						}
					}
				}
			}
		}

		if(hitColliders.Length > 0)
		{
			dispatchAudioEffect();
		}
	}

	private Vector3 getClosestPoint(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(transform.position);
	}

	private Vector3 getForceDirection(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(ForcePoint.position);
	}
}
