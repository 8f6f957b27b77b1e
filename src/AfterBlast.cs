/*
 * Spawns a named effect a set delay after the DamagePoint on the same object raises
 * ApplyingDamage. Without a DamagePoint the component removes itself.
 */
using UnityEngine;
using System.Collections;

public class AfterBlast : MonoBehaviour 
{
	[SerializeField]
	private string effectName = "HammerExplosion";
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
		// Read before the wait, so the effect marks where the object stood when damage fired, with
		// its height then set to 1.
		var pos = transform.position;
		yield return new WaitForSeconds(blastDelay);
		pos.y = 1f;
		EffectLibrary.getObject(effectName, pos, true);
	}

	private void blastIt()
	{
		StartCoroutine(explode());	
	}
}
