using UnityEngine;

/// <summary>
/// Sweeps a capsule sideways. The capsule lies along transform.forward for lenght, offset 1.5 radii
/// to the right, and is cast to the left over width plus that offset. Each hit body is damaged. If
/// its distance-scaled force exceeds minForceValue, it is pushed right and slightly up at its
/// nearest point to the ForcePoint child.
/// </summary>
public class HorizontalLineDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;
	
	private float lenght;
	private Vector3 forcePositionAdditions;
	private float width = 5f;

	

	public override void Awake()
	{
		lenght = transform.localScale.z * 2;
		
		base.Awake();
		
		ForcePoint = transform.FindChild("ForcePoint").transform;
	}

	public override void RecalculateSectors ()
	{
		// Example: z scale 3 gives length 6, or 12 under the size power-up.
		lenght = transform.localScale.z * 2 * sizemulitplier ;
		base.RecalculateSectors();
	}

	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		Vector3 p1 = transform.position + transform.right*(radius*1.5f);
		Vector3 p2 = transform.position + transform.right*(radius*1.5f) + transform.forward*lenght;
		
		RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, radius, transform.right*-1, width + (radius * 1.5f), impactCollisionMask);

		foreach(RaycastHit hit in hits)
		{
			
			Rigidbody body = hit.collider.attachedRigidbody;
			if(body != null)
			{
				ApplyDamage(body, _fallof, maxDamage);
				
				float forceModifier = Fallof.getFallOffToValue(forceFallof, getPositionFalloff(body), getForce(body));
				
				if(forceModifier > minForceValue)
				{
				
					Vector3 impulse = (transform.up*0.4f + transform.right)*forceModifier;
					
					Debug.DrawRay(getForcePosition(body), impulse );
                    
                    if(body != null && body.gameObject.activeSelf)
					{
						body.AddForceAtPosition(impulse, getForcePosition(body), ForceMode.Impulse);
					}
				}
			}
			
		}
	}


	private Vector3 getForcePosition(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(ForcePoint.position);
	}
	
}
