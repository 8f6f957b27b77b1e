/*
 * Puts the cached rigidbody to sleep once no camera renders this object.
 */
using UnityEngine;

public class TestRigidBodies : MonoBehaviour
{
	private Rigidbody m_rigidbody;

	private void Start()
	{
		m_rigidbody = rigidbody;
	}

	private void OnBecameInvisible()
	{
		if( m_rigidbody != null )
		{
			m_rigidbody.Sleep();
		}
	}
}
