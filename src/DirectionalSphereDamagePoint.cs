/*
 * Overlaps a sphere and damages each rigidbody found. Where the distance-scaled force reaches
 * minForceValue, it pushes the body along transform.forward at its nearest bounds point and adds a
 * small explosion force. Hit audio plays when anything overlapped.
 */
using UnityEngine;

public class DirectionalSphereDamagePoint : DamagePoint  
{
	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach(Collider hitCollider in hitColliders)
		{
			Rigidbody c = hitCollider.attachedRigidbody;
			if(c != null)
			{
				var forceModifer = getForceModifier(c);

				ApplyDamage(c, _fallof, maxDamage);

				if(forceModifer >= minForceValue)
				{
					if(c != null && c.gameObject.activeSelf)
					{
						var pushForce = transform.forward * forceModifer;
						var forcePosition = getForcePosition(c);

						c.AddForceAtPosition(pushForce, forcePosition, ForceMode.Impulse);
						c.AddExplosionForce(2f, transform.position, radius);
					}
				}
			}
		}

		if(hitColliders.Length > 0)
		{
			dispatchAudioEffect();
		}
	}
	

	private Vector3 getForcePosition(Rigidbody body)
	{
		return body.ClosestPointOnBounds(transform.position);
	}


	private float getForceModifier(Rigidbody _body)
	{
		// Force fades linearly from the layer-adjusted value at the centre to zero at the radius.
		// A ratio of 0.5 turns 10 into 5.
		return Mathf.Lerp( getForce(_body), 0, getPositionFalloff(_body));
	}
}
