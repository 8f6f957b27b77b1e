/*
 * Shakes the camera a set delay after the DamagePoint on the same object raises ApplyingDamage.
 * Each event starts its own delayed coroutine, and without a DamagePoint the component removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class AfterBlastCameraShake : MonoBehaviour 
{
	[SerializeField]
	private float blastDelay;
	private DamagePoint m_damagePoint;

	private void Start()
	{
		m_damagePoint = transform.GetComponent<DamagePoint>();
		
		if(m_damagePoint == null)
		{
			Destroy(this);
			return;
		}
		
		m_damagePoint.ApplyingDamage += blastIt;
	}
	
	private void OnDestroy()
	{
		if(m_damagePoint != null)
		{
			m_damagePoint.ApplyingDamage -= blastIt;
		}
	}
	
	private IEnumerator explode()
	{
	    yield return new WaitForSeconds(blastDelay);
        CameraShake.shakeCamera();
	}
	
	private void blastIt()
	{
		StartCoroutine(explode());	
	}
}
