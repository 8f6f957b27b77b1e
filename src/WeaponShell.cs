/*
 * Moves an ejected shell by hand: Awake picks a random launch velocity, FixedUpdate adds gravity
 * and a single bounce below 0.35, Update moves the position.
 */
using UnityEngine;

public class WeaponShell : MonoBehaviour
{
	private Vector3 m_force;
	private bool m_bounced = false;

	Vector3 m_gravity = new Vector3(0f, -0.981f, 0f);
	Vector3 m_bounceForce = new Vector3(0f, 30f, 0f);
	Vector3 m_rotateAfterBounce = new Vector3 (0f, 0f, 0f);

	float m_checkFloorTime = Mathf.Infinity;

	public void Awake()
	{
		m_checkFloorTime =  Mathf.Infinity;

		m_bounced = false;
		m_force = new Vector3(Random.Range(-2f, 2f), Random.Range(12f, 16f), Random.Range(-5f, -3.5f));
		transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		// Pitch and roll are zeroed first, so the local launch vector turns by yaw only and its
		// upward part stays vertical.
		m_force = transform.rotation * m_force;
	}
	
	public void Update()
	{
		// Don't apply transform when shell has bounced and is close to the floor
		if(transform.position.y < 0.2f && Time.time > m_checkFloorTime)
		{
			return;
		}
		gameObject.transform.position	+= (m_force * Time.deltaTime);
		transform.localEulerAngles  	+= m_rotateAfterBounce * Time.deltaTime;
	}
	
	public void FixedUpdate()
	{
		if(transform.position.y < 0.35f && !m_bounced)
		{
			m_force = m_force + m_bounceForce;
			m_rotateAfterBounce = new Vector3(0f, Random.Range(-1000f, 1000f), 0f);
			m_bounced = true;
			// From 0.2 seconds after the bounce, Update stops moving the shell whenever it sits
			// below 0.2.
			m_checkFloorTime = Time.time + 0.2f;
		}
		// Each fixed step adds twice m_gravity, lowering vertical velocity by 1.962 per tick
		// whatever the step length.
		m_force = m_force + (m_gravity * 2f);
	}
}
