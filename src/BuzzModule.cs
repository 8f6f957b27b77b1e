/*
 * Remembers the buzz type from ActivateBuzz until DeActivateBuzz. When a countdown starts, it
 * plays a short intro for that buzz: a tagline, a spawned button that tweens in and out, and a
 * sound.
 */
using System;
using System.Collections;
using UnityEngine;

public class BuzzModule : AbstractModule
{
	private BuzzType activeBuzz;

	public BuzzModule()
	{
	}

	public override void handleEvent(PEventObject thisEvent)
	{
		switch (thisEvent.m_event)
		{
			case PEvent.ActivateBuzz:
			{
				activeBuzz = ((BuzzPEventObject)thisEvent).buzzType;
				break;
			}
			case PEvent.DeActivateBuzz:
				activeBuzz = BuzzType.None;
				break;
			case PEvent.StartCountdown:
				StartCoroutine(introCoroutine());
				break;
		}
	}

	private IEnumerator introCoroutine()
	{
		// No buzz is selected, so no intro plays.
		if (activeBuzz == BuzzType.None)
		{
			yield break;
		}
		string tagline = "buzz time";
		// Index 1 to 3 selects both the prefab name and the sound. An unrecognised type keeps the
		// generic tagline and index 0, so it spawns "Buzz0" and plays no sound.
		int buzzType = 0;
		if (activeBuzz == BuzzType.Nrg)
		{
			tagline = "FASTER ACTION";
			buzzType = 1;
		}
		else if (activeBuzz == BuzzType.Xpl)
		{
			tagline = "EXPLOSIVE DESTRUCTION";
			buzzType = 2;
		}
		else if (activeBuzz == BuzzType.Lck)
		{
			tagline = "LUCKY MOMENTS";
			buzzType = 3;
		}
		T2DString buzzTimeText = T2DString.createString<T2DString>(tagline, new Vector3(0f, -100f, 0f), 1f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		buzzTimeText.tweenAnnouncementAndRemoval(new Vector3(0f, -100f, 0f), 1f);
		GameObject buzzObject = T3D.instantiate("Buzz" + buzzType, new Vector3(0f, 1.3f, 4f), null);
		if (buzzObject == null || buzzObject.animation == null)
		{
			yield break;
		}
		// The tween-in runs at 2.5 times speed; the sound follows 0.3 s later and the tween-out
		// 0.7 s after that.
		buzzObject.animation["ButtonTweenIn"].speed = 2.5f;
		buzzObject.animation.Play("ButtonTweenIn");
		yield return new WaitForSeconds(0.3f);
		if (buzzType == 1)
		{
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzNrg"));
		}
		else if (buzzType == 2)
		{
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzXpl"));
		}
		else if (buzzType == 3)
		{
			Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "BuzzLck"));
		}
		yield return new WaitForSeconds(0.7f);
		buzzObject.animation.Play("ButtonTweenOut");
		yield return new WaitForSeconds(buzzObject.animation["ButtonTweenOut"].length);
		// The button is destroyed once the tween-out clip's length has passed.
		UnityEngine.Object.Destroy(buzzObject);
		buzzObject = null;
		yield break;
	}
}
