using UnityEngine;

/// <summary>
/// Overlaps a sphere, then acts only on bodies whose nearest bounds point has a local x below
/// dividerX. Each is damaged and pushed away from the ForcePoint child, with force scaled by
/// forceFallof and distance. Hit audio plays when anything overlapped.
/// </summary>
public class HalfSphereDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;
	
	private float dividerX;



	public override void Awake()
	{
		base.Awake();
		// Runs after base.Awake, so falloff distances and force positions use the child named
		// ForcePoint rather than this transform.
		ForcePoint = transform.FindChild("ForcePoint");
	}


	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach(Collider hitCollider in hitColliders)
		{
			Rigidbody body = hitCollider.attachedRigidbody;
			if(body != null)
			{
			    if(transform.InverseTransformPoint(getClosestPoint(body)).x < dividerX)
			    {
					ApplyDamage(body, _fallof, maxDamage);
					
					float forceModifier = Fallof.getFallOffToValue(forceFallof, getPositionFalloff(body), getForce(body));
					
					if(forceModifier > minForceValue)
					{
						Vector3 forcePosition = getForcePosition(body);
						Vector3 direction = (body.transform.position - ForcePoint.position).normalized;
						// A flat or downward direction gets y 0.1 so the impulse keeps an upward
						// part. Adding ForcePoint.forward then tilts the push toward that point's
						// facing.
						if(direction.y <= 0) direction.y = 0.1f;
						Vector3 impulse = (direction + ForcePoint.forward) * forceModifier;

						if(body != null && body.gameObject.activeSelf)
						{
							body.AddForceAtPosition(impulse, forcePosition, ForceMode.Impulse);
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

	private Vector3 getForcePosition(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(ForcePoint.position);
	}
}
