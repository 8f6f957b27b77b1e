/*
 * Damages each active rigidbody within the radius. If affectPhysics is set and the layer-adjusted
 * force exceeds minForceValue, it throws the body with an explosion force. Then it plays hit audio
 * and raises ApplyingDamage.
 */
using UnityEngine;

public class ExplosionDamagePoint : DamagePoint
{
	[SerializeField]
	private bool affectPhysics = true;

	public override void ApplyForces(int damage, FallofType _fallof)
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach(Collider hitCollider in hitColliders)
		{
			Rigidbody body = hitCollider.attachedRigidbody;

			if(body != null)
			{
				if(body.gameObject.activeSelf)
				{
					ApplyDamage(body, _fallof, damage);
				    
				    if(affectPhysics && body.gameObject.activeSelf)
					{
						float forceAmount = getForce(body);
					    
					    if(forceAmount > minForceValue)
					    {
						    var forcePosition = transform.position;
						    // The origin height is fixed at 0.3, with range 1.6 times the radius
						    // and upward modifier 2, so bodies are lifted as well as pushed.
						    forcePosition.y = 0.3f;
						    
						    body.AddExplosionForce(forceAmount, forcePosition, radius*1.6f, 2.0f, ForceMode.Impulse);
					    }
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
}
