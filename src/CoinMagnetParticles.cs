/*
 * Spawns 50 copies of the prefab and launches them one by one toward this object's position. Each
 * starts on a sphere of radius 18 around it, shifted 10 units forward, and is relaunched from a
 * new point when it arrives, so the stream loops until destroy makes the particles fall and
 * removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinMagnetParticles : MonoBehaviour
{

	[SerializeField]
	GameObject prefab;
	GameObject[] objects;
	bool destroyed = false;
	int count = 50;	
	float min = 0.5f;

	Queue<Rigidbody> bodies;
	// Use this for initialization
	void Start ()
	{
		min = min * min;
		objects = new GameObject[count];
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i] = (GameObject)Instantiate(prefab);
		}

		StartCoroutine(launch());
	}

	/// <summary>
	/// Launches one particle per frame, plus a random wait of up to 0.05 s after each one that
	/// still exists.
	/// </summary>
	IEnumerator launch()
	{
		int index = 0;
		while(index < objects.Length)
		{
			if(objects[index] != null)
			{
				setTransform(objects[index].transform);
				yield return new WaitForSeconds(Random.Range(0, 0.05f));
			}
			yield return null;
			index++;
		}
	}

	void setTransform(Transform _particle)
	{
		
		if(_particle == null)
		{
			return;
		}
		_particle.transform.position = transform.position + (Random.onUnitSphere * 18) + (Vector3.forward * 10);
		_particle.localScale = new Vector3(0.4f,0.4f,0.4f);
		// The prefab needs a RotateThis component, or this line throws.
		_particle.GetComponent<RotateThis>().rotationSpeed = Random.rotation.eulerAngles * Random.Range(0.3f, 3.0f);
		StartCoroutine(moveTransform(_particle, Random.Range(0.1f, 0.8f), Random.Range(0.5f, 0.7f), Random.Range(0, 0.7f)));
	}

	/// <summary>
	/// distance runs from 0 to 1 at _velocity per second, so a velocity of 0.5 takes about 2 s.
	/// After destroy, distance stays at 0, and the loop only ends once the object is gone.
	/// </summary>
	IEnumerator moveTransform(Transform _transform, float _velocity, float startScale, float endScale)
	{
		if(_transform != null)
		{
			float distance = 0;
			Vector3 startPosition = _transform.position;
			Vector3 endPosition = transform.position;
			while (distance <= 1)
			{
				if(_transform == null)
				{
					yield break;
				}
				if(destroyed)
				{
					distance = 0;
					_velocity = 0;
					_velocity += Time.deltaTime * 500;
					_transform.position += Vector3.down * _velocity * Time.deltaTime ;
				}
				else
				{
					_transform.position = Vector3.Lerp(startPosition, endPosition, distance);
					distance += Time.deltaTime * _velocity;
				}

				yield return null;
			}

			setTransform(_transform);	// recurse
		}
		else
		{
			yield return null;
		}
	}

	/// <summary>
	/// Particles start falling, each is destroyed after 1 to 2 s, and this object after 2.05 s,
	/// later than the last particle.
	/// </summary>
	public void destroy()
	{
		destroyed = true;
		float min = 1;
		float max = 2;
		for(int i = 0; i < objects.Length; i++)
		{
			Destroy(objects[i], Random.Range(min, max));
		}
		Destroy(gameObject, max + 0.05f);
	}
}
