/*
 * Sweeps a capsule along transform.forward up to maxLength and damages each rigidbody it hits
 * after a delay that grows with distance, like a travelling bullet. Awake takes the capsule radius
 * and half-height from local scale and subscribes to game end, which sets ended and stops pending
 * hits. Under the size power-up ApplyForces switches to constant falloff and doubles damage. Each
 * hit body still active after damage gets a random torque impulse, and bodies on layer 20 also get
 * an upward impulse.
 */
using UnityEngine;
using System.Collections;

public class CapsuleCastDamagePoint : DamagePoint
{
	[SerializeField]
	private FallofType forceFallof;
	

	public static  float maxLength = 35;
	public static float flyTime = 0.3f;

	private float height;
	private float castRadius;
	private float squareLength;

	public ProjectileLauncher launcher;
	private bool ended;


	[SerializeField]
	private float additionalUpVector = 1f;
	[SerializeField]
	private float minimumUpVector = 0.2f;
	float lenght = maxLength;
	float bulletFlyTime = flyTime;

	

	public override void Awake()
	{
		// Kept squared so bulletHit can compare squared distances without a square root.
		squareLength = (maxLength * maxLength);
		castRadius = transform.localScale.x / 2;
		height = transform.localScale.y / 2;

		GameModule.gameEnded += onGameEnd;

		base.Awake();
	}

	public override void RecalculateSectors ()
	{
        // Sector radius is the full cast length, so linear damage falloff spreads over maxLength
        // rather than the object's scale.
        radius = maxLength;
		maxSqr = radius * radius;
	}



	private void onGameEnd()
	{
		GameModule.gameEnded -= onGameEnd;
		ended = true;
		StopAllCoroutines();
	}

	public override void OnDestroy()
	{
		GameModule.gameEnded -= onGameEnd;
		base.OnDestroy();
	}


	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		// sizemulitplier is an int set to 1 or 2, so this is true only while the size power-up
		// runs.
		if(sizemulitplier > 1.9f)
		{
			_fallof = FallofType.Constant;
			maxDamage *= 2;
		}

		Vector3 p1 = transform.position + -Vector3.up * height;
		Vector3 p2 = transform.position + Vector3.up * height;

		RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, castRadius, transform.forward, maxLength, impactCollisionMask);

		if(hits.Length > 0)
		{
			dispatchAudioEffect();
		}
		
		foreach(RaycastHit hit in hits)
		{
		    StartCoroutine(bulletHit(hit, maxDamage, _fallof));
		}

		dispatchApplyDamageEvent();
	}


    private IEnumerator bulletHit(RaycastHit _hit, int maxDamage, FallofType _fallof)
	{
		float squareDistance = (_hit.transform.position - transform.position).sqrMagnitude;
		// Lerp clamps, so targets past maxLength wait the full fly time. Example: 17.5 units away
		// gives 306.25 / 1225 = 0.25, a wait of 0.075 of the default 0.3 seconds.
		float executionTime =  Mathf.Lerp(0, bulletFlyTime, squareDistance / squareLength);

		yield return new WaitForSeconds(executionTime);

		if(ended)
		{
			yield break;
		}

		// The target can be destroyed during the wait.
		if(_hit.collider == null)
		{
			yield break;
		}

		Rigidbody body = _hit.collider.attachedRigidbody;

		if(body != null)
		{
			ApplyDamage(body, _fallof, maxDamage);
	        
	        // Checked again after damage so forces go only to a body still present and active.
	        if(body != null && body.gameObject.activeSelf)
			{
				if(body.gameObject.layer == 20)
				{
					body.AddForce(Vector3.up*30, ForceMode.Impulse);
				}

				body.AddTorque(new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f))*900, ForceMode.Impulse);
			}

		}
	}

	private Vector3 getForcePosition(Rigidbody _body)
	{
		return _body.ClosestPointOnBounds(ForcePoint.position);
	}
}
