using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Contact damage zone: bodies entering the trigger get an explosion impulse and are added to
/// hitTargets, and are removed on exit. Update walks that list backward and drops destroyed
/// entries. Every third unpaused frame it also damages each body at damagePerSecond and pushes it
/// upward. Entry raises ChainHit once and restarts a 0.2-second timer that raises ChainHitEnd, so
/// the hit state ends 0.2 seconds after the last contact. Enabling and disabling clear the list and
/// switch m_collider.
/// </summary>
public class TriggerDamagePoint : DamagePoint
{
	private static Vector3 forceAddition = new Vector3(0, -2.0f, 0);
    
    [SerializeField]
    private Collider m_collider;
	public int colliderCount;
	public bool currentlyHitting;
	public bool dispatchedHitting;
	private List<Rigidbody> hitTargets;
	private int damagePerSecond = 700;

    public override void Awake()
	{
		// Created here because OnEnable clears it, and Awake runs before OnEnable on the same
		// object.
		hitTargets = new List<Rigidbody>(30);
		base.Awake();
	}
	
	private void OnTriggerEnter(Collider _c)
	{	
	    if(!currentlyHitting)
        {
			Lantalin.dispatchEvent(new PEventObject(PEvent.ChainHit));
            currentlyHitting = true;
        }
		
		if(_c.attachedRigidbody != null)
		{
		    if(_c.gameObject.activeSelf)
		    {
				hitTargets.Add(_c.attachedRigidbody);
			    // The impulse is 150, or 300 under the size power-up.
			    _c.attachedRigidbody.AddExplosionForce(150 * sizemulitplier, transform.position + forceAddition, 15.0f, 1f, ForceMode.Impulse);
		    }
		}

		StopAllCoroutines();
		StartCoroutine(dispatchEvent());
	}
	
	private void OnTriggerExit(Collider _c)
	{
		if(_c.attachedRigidbody != null)
		{
		    hitTargets.Remove(_c.attachedRigidbody);
		}
	}
	
	private void OnEnable()
	{
		hitTargets.Clear();
		colliderCount = 0;
 		currentlyHitting = false;
        m_collider.enabled = true;
	}

	private void OnDisable()
	{
		hitTargets.Clear();
		StopAllCoroutines();
	    currentlyHitting = false;
        m_collider.enabled = false;
	}

	private void Update()
	{
		for(int i = hitTargets.Count - 1; i >= 0; i--)
		{
			// The index is checked again because the list can shrink during the loop.
			if(i < hitTargets.Count)
			{
				if(hitTargets[i] == null)
				{
					hitTargets.Remove(hitTargets[i]);
				}
				else
				{
					// Damage is applied every third frame only, with the amount scaled by three
					// frames' deltaTime.
					if(Time.frameCount % 3 == 0 && !GameModule.isGamePaused())
					{
						// At 60 fps: 700 * 3/60 gives 35 per application, 70 under the size
						// power-up.
						ApplyDamage(hitTargets[i], FallofType.Constant, Mathf.CeilToInt(damagePerSecond * sizemulitplier * Time.deltaTime * 3));
						if(i < hitTargets.Count && hitTargets[i] != null && hitTargets[i].gameObject.activeSelf) hitTargets[i].AddForce((transform.up + new Vector3(0f, 1.25f, 0f)).normalized*250f, ForceMode.Force);
					}

					
				}
			}
		}
	}

	private System.Collections.IEnumerator dispatchEvent()
	{
		yield return new WaitForSeconds(0.2f);
		Lantalin.dispatchEvent(new PEventObject(PEvent.ChainHitEnd));
		
		if(currentlyHitting)
			currentlyHitting = false;
	}

}
