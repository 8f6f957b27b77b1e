using UnityEngine;

/// <summary>
/// Damages each rigidbody in the sphere and pushes it away from its nearest bounds point to the
/// centre. Hit audio and ApplyingDamage follow. This class scales the raw force field, not the
/// layer-adjusted force that other damage points use.
/// </summary>
public class SphericalDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;

	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach(Collider hitCollider in hitColliders)
		{
			Rigidbody body = hitCollider.attachedRigidbody;
			if(body!= null)
			{
				ApplyDamage(body, _fallof, maxDamage);
				
				float forceModifier = Fallof.getFallOffToValue(forceFallof, getPositionFalloff(body), force);
				
				if(forceModifier > minForceValue)
				{
				    var forcePos = getForcePosition(body);
				
					Vector3 dirr = (body.transform.position - forcePos).normalized;

					// Raised after normalizing, so each push has at least this upward part before
					// scaling by the force modifier.
					if(dirr.y <= 0.2f)
					{
						dirr.y = 0.2f;
					}

					dirr *= forceModifier;
					
					if(body != null && body.gameObject.activeSelf)
					{
						body.AddForceAtPosition(dirr, forcePos, ForceMode.Impulse);
					}
				}
			}
		}

		if(hitColliders.Length > 0)
		{
			dispatchAudioEffect();
		}

		dispatchApplyDamageEvent();
	}


	private Vector3 getForcePosition(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(transform.position);
	}
}
