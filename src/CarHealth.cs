/*
 * Counts destroyed parts among the CarPartHealth components found under this object once at Start,
 * and reports progress through the static carPartBroken callback as (destroyed, total). When the
 * last part dies it dispatches game over and a zero timer tick. A part-break sound plays at most
 * once per half second across all cars, since the timestamp is static.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarHealth : MonoBehaviour
{
	public static Action<int,int> carPartBroken;

	
	private List<CarPartHealth> healthComponents;
	private int totalCount;
	private int destroyedPartCount;

	static float lastplayedaudioTime = 0f;
	static float minAudiodelay = 0.5f;
	
	void Start()
	{
		healthComponents = new List<CarPartHealth>(GetComponentsInChildren<CarPartHealth>());
		totalCount = healthComponents.Count;
		
		foreach(CarPartHealth cph in healthComponents)
		{
			cph.carPartDestroyed += onCarPartDeath;
		}

		if (carPartBroken != null)
			carPartBroken(0,totalCount);
	}
	
	void OnDestroy()
	{
		foreach(CarPartHealth cph in healthComponents)
		{
			cph.carPartDestroyed -= onCarPartDeath;
		}
	}
	
	private void onCarPartDeath(CarPartHealth _part)
	{
		// Dropping the part here keeps OnDestroy from unsubscribing it a second time.
		healthComponents.Remove(_part);
		_part.carPartDestroyed -= onCarPartDeath;
		
		destroyedPartCount++;
		
		if(destroyedPartCount == totalCount)
		{
			Lantalin.dispatchEvent(new PEventObject(PEvent.GameOver));
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.TimerTick, 0));
		}

		if ( Time.time > lastplayedaudioTime + minAudiodelay )
		{
			Lantalin.dispatchEvent( new MessagePEventObject( PEvent.EffectAudio, "CarPartBreak" ) );
			lastplayedaudioTime = Time.time;
		}

		if (carPartBroken != null)
			carPartBroken(destroyedPartCount,totalCount);
	}
}
