/*
 * Plays an unlock effect that spawns star effects along the line from the top marker to the bottom
 * marker while fading the parent's material from black to white. It also switches the selection
 * particles on and off.
 */
using UnityEngine;
using System.Collections;

public class SelectionEffect : MonoBehaviour 
{
	Transform topMarker;
	Transform bottomMarker;


	[SerializeField]
	Material materialToLerp;

	Color unlockColor = Color.white;
	Color _fromColor = Color.black;

	[SerializeField]
	GameObject selectedParticles;

	void Awake()
	{
		MarkerObject[] markers = base.GetComponentsInChildren<MarkerObject>();
		Renderer _renderer = base.transform.parent.GetComponent<Renderer>();
		// Without a parent Renderer, Awake stops here and no markers are recorded.
		if(_renderer == null)
		{
			return;
		}
		materialToLerp = _renderer.material;
		for(int i = 0; i < markers.Length; i++)
		{
			// Any marker not tagged top becomes the bottom one; with several, the last one found
			// wins.
			if(markers[i].getPosition() == MarkerObject.MarkerPosition.top)
			{
				topMarker = markers[i].transform;
			}
			else
			{
				bottomMarker = markers[i].transform;
			}
		}
	}

	public void ExecuteUnlockEffect()
	{
		StartCoroutine(Fire(topMarker.position, bottomMarker.position, 1.5f));
	}

	public void startSelected()
	{
		if(selectedParticles != null)
		{
			selectedParticles.SetActive(true);
		}
	}

	public void endSelected()
	{
		if(selectedParticles != null)
		{
			selectedParticles.SetActive(false);
		}
	}

	IEnumerator Fire(Vector3 _from, Vector3 _to, float _time)
	{
		float timeValue = 0;
		// At 1.5 s per unit of timeValue, the loop up to 1.2 lasts about 1.8 s. The colour starts
		// changing at 0.2, and stars stop after 1.
		float step = 1 / _time;
		while(timeValue <= 1.2f)
		{
			Vector2 point = getPoint2D(Vector3.Lerp(_from, _to, timeValue));
			materialToLerp.color = Color.Lerp(_fromColor, unlockColor, timeValue - 0.2f);
			if(timeValue <= 1)
			{
				VisualEffects.CreateT2DEffect(VisualEffects.OneShotEffectType.weaponStars, point);
			}
			timeValue += Time.deltaTime * step;
			yield return null;
		}
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	Vector2 getPoint2D(Vector3 position)
	{
		Vector3 returnPos = T3D.getCamera().WorldToViewportPoint(position);
		return new Vector2(returnPos.x, returnPos.y);
	}
}
