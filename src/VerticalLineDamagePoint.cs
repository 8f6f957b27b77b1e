using UnityEngine;

/// <summary>
/// Sweeps a capsule that lies along transform.forward for lenght downward by the object's local y,
/// damaging each rigidbody it hits. Bodies whose distance-scaled force exceeds minForceValue are
/// pushed away from their nearest point to the ForcePoint child, with an added upward part. Hit
/// audio plays on any hit, and ApplyingDamage is raised afterwards.
/// </summary>
public class VerticalLineDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;
	private float height;
	private float lenght;
    [SerializeField]
    private float additionalUpVector = 2f;
    [SerializeField]
    private float minimumUpVector = 0.3f;

	public override void Awake()
	{
		lenght = transform.localScale.z * 2;
		// Read once here, so it sets the downward cast distance.
		height = transform.localPosition.y;
		
		base.Awake();
		
		ForcePoint = transform.FindChild("ForcePoint").transform;
	}

	public override void RecalculateSectors ()
	{
		lenght = transform.localScale.z * 2 * sizemulitplier;
		base.RecalculateSectors();
	}

	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Vector3 p1 = transform.position;
		Vector3 p2 = transform.position + transform.forward*lenght;
		
		RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, radius, transform.up*-1, height, impactCollisionMask);

		if(hits.Length > 0)
		{
			dispatchAudioEffect();
		}

		foreach(RaycastHit hit in hits)
		{
			
			Rigidbody body = hit.collider.attachedRigidbody;
			if(body != null)
			{
				ApplyDamage(body, _fallof, maxDamage);
				
				float forceModifier = Fallof.getFallOffToValue(forceFallof, getPositionFalloff(body), getForce(body));
				
				if(forceModifier > minForceValue)
				{
					var forcePos = getForcePosition(body);
				
					Vector3 dirr = (body.transform.position - forcePos).normalized;
	                // Not renormalized: with the defaults, a flat direction (1,0,0) becomes
	                // (1,2,0), so the impulse is mostly upward.
	                dirr.y += additionalUpVector;
	                if(dirr.y < minimumUpVector)
	                {
		                dirr.y = minimumUpVector;
	                }
					Vector3 force = dirr * forceModifier;
					
					if(body != null && body.gameObject.activeSelf)
					{
						body.AddForceAtPosition(force, forcePos, ForceMode.Impulse);
					}
				}
			}
			
		}

		dispatchApplyDamageEvent();
	}


	private Vector3 getForcePosition(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(ForcePoint.position);
	}
}
