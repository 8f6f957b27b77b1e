using UnityEngine;

/// <summary>
/// Base of the one-shot effects that VisualEffects creates: Activate puts the effect at the given
/// position and plays its particle systems.
/// </summary>
public class OneShotExplosion : MonoBehaviour
{
	public virtual void Activate( Vector3 _position )
	{
		transform.position = _position;
		
		foreach ( ParticleSystem particles in GetComponentsInChildren<ParticleSystem>() ) {
			particles.Play();
		}
	}
}
