/*
 * Shows a gold text label above the object, optionally prefixed with $, plus a lock icon parented
 * to it. removeTag removes the lock, punches the scale and scales the text out.
 */
using UnityEngine;
using System.Collections;

public class PrizeTag : MonoBehaviour
{
	T2DString prizeTag;

	public float yOffset;

	GameObject lockIcon;

	public void createPrizeTag(bool showCoinSymbol, string _text = null, bool _ignoreAnimateIn = false, float _fontSize = 0.7f)
	{
		string label = string.Empty;

		if(showCoinSymbol)
		{
			label = "$" + _text;
		}
		else
		{
			label = _text;
		}
		// An earlier label is removed first, so repeated calls leave only one.
		T2D.safeDestroy(ref prizeTag);
		if(_ignoreAnimateIn)
		{
			prizeTag = T2D.createString(label, Lantalin.ConvertT3DtoT2DPoint(transform.position + new Vector3(0, yOffset,0)), _fontSize, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		}
		else
		{
			// The label appears after 0.1 s, with a tween in.
			StartCoroutine(tweenInText(label, _fontSize));
		}

		Vector3 lockIconPos = transform.position;
		lockIconPos.z -= 0.01f;
		// Drops an earlier lock too, so removeTag leaves none behind.
		if(lockIcon != null)
		{
			Destroy(lockIcon);
		}
		lockIcon = T3D.instantiateRaw("LockImage", lockIconPos, transform.rotation);
		lockIcon.gameObject.name = gameObject.name + "icon";
		lockIcon.transform.localScale = transform.localScale;
		lockIcon.transform.parent = transform;		
	}

	public void removeTag()
	{
		if(lockIcon != null)
		{
			Destroy(lockIcon);
		}
		iTween.PunchScale(gameObject, Vector3.one * 1.2f, 0.3f);
		// Stopping coroutines cancels a pending delayed label, which would otherwise appear after
		// removal.
		StopAllCoroutines();
		StartCoroutine(tweenOutAndDestroy());

	}

	IEnumerator tweenInText(string _text, float _fontSize = 0.7f)
	{

		yield return new WaitForSeconds(0.1f);
		createAndTweentextIn(_text, _fontSize);
	}

	void createAndTweentextIn(string _text, float _fontSize = 0.7f)
	{
		T2D.safeDestroy(ref prizeTag);

		prizeTag = T2D.createString(_text, Lantalin.ConvertT3DtoT2DPoint(transform.position + new Vector3(0, yOffset,0)), _fontSize, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		prizeTag.tweenIn();
	}

	void OnDestroy()
	{
		// The label and any delayed creation are cleaned up along with this component.
		StopAllCoroutines();
		T2D.safeDestroy(ref prizeTag);
	}

	/// <summary>
	/// Gives scaleOut 0.2 s to play before the label is destroyed.
	/// </summary>
	IEnumerator tweenOutAndDestroy()
	{
		if(prizeTag != null)
		{
			prizeTag.scaleOut();
		}
		yield return new WaitForSeconds(0.2f);

		T2D.safeDestroy(ref prizeTag);
	}
}
