/*
 * Runs the stopwatch for car mode. handleEvent resets and pauses it on EnterGame, unpauses it on
 * StartGame or Resume, and freezes it for a while on TimerSleepStarted. Update adds frame time
 * while the clock runs and redraws the on-screen text at most every 0.05 s by replacing the string
 * object. On GameOver the final time is shown, saved as "last_time" and announced before the state
 * returns to the menu.
 */
using System;
using System.Collections;
using UnityEngine;

public class CarTimerModule : AbstractModule
{
	private bool paused = true;

	private bool sleep;

	private float timer;

	private T2DString uiText;

	private float lastDrawTime;

	private float minDrawTime = 0.05f;

	public CarTimerModule()
	{
	}

	public override void handleEvent(PEventObject thisEvent)
	{
		// Outside car mode the module turns itself off and ignores every event.
		if (Lantalin.gameMode != GameMode.Car)
		{
			enabled = false;
			return;
		}
		switch (thisEvent.m_event)
		{
			case PEvent.EnterGame:
				enabled = true;
				paused = true;
				sleep = false;
				timer = 0f;
				break;
			case PEvent.ExitGame:
				StartCoroutine(hide());
				break;
			case PEvent.Pause:
				paused = true;
				break;
			case PEvent.Resume:
				paused = false;
				break;
			case PEvent.GameOver:
				StartCoroutine(show(0f, false));
				SaveManager.saveValue("last_time", timer);
				paused = true;
				StartCoroutine("gameOver");
				break;
			case PEvent.StartGame:
				paused = false;
				break;
			case PEvent.StartCountdown:
				StartCoroutine(countdown());
				if (Lantalin.gameMode == GameMode.Car)
				{
					StartCoroutine(show(2f, true));
				}
				break;
			case PEvent.TimerSleepStarted:
			{
				if (sleep)
				{
					// A new sleep restarts the countdown instead of adding to it; stopping by name
					// works because the coroutine is started by name.
					StopCoroutine("timerSleep");
				}
				sleep = true;
				StartCoroutine("timerSleep", ((FloatPEventObject)thisEvent).m_float);
				break;
			}
		}
	}

	public void Update()
	{
		if (Lantalin.gameMode != GameMode.Car)
		{
			return;
		}
		if (paused)
		{
			return;
		}
		if (sleep)
		{
			return;
		}
		timer += Time.deltaTime;
		if (Time.time > lastDrawTime + minDrawTime)
		{
			lastDrawTime = Time.time;
			StartCoroutine(show(0f, false));
		}
	}

	private IEnumerator timerSleep(float _time)
	{
		// Sleep time only counts down while the game is unpaused.
		while (_time > 0f)
		{
			if (!paused)
			{
				_time -= Time.deltaTime;
			}
			yield return null;
		}
		sleep = false;
		Lantalin.dispatchEvent(new PEventObject(PEvent.TimerSleepEnded));
		yield break;
	}

	private IEnumerator show(float _delay, bool _tweenTransition)
	{
		yield return new WaitForSeconds(_delay);
		removeString();
		string timerString = buildString(timer);
		// Anchored 20 units in from the left screen edge and 10 below the top of the orthographic
		// view.
		uiText = T2DString.createString<T2DString>(timerString, new Vector3(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 20f, Camera.main.orthographicSize - 10f, 0f), 0.8f, FAlign.LEFT, FAlign.TOP, FontColor.Silver);
		if (_tweenTransition)
		{
			uiText.bounceOnceFast(0f);
		}
		yield break;
	}

	/// <summary>
	/// Formats as minutes:seconds:tenths. Seconds and tenths are rounded up, so 65.42 gives
	/// "1:06:5", 5.0 gives "0:05:0" and 59.5 carries into the minutes as "1:00:5".
	/// </summary>
	public static string buildString(float time)
	{
		float minutes = Mathf.CeilToInt(time) / 60f;
		int wholeMinutes = Mathf.FloorToInt(minutes);
		float seconds = time % 60f;
		int wholeSeconds = Mathf.CeilToInt(seconds) % 60;
		int tenths = Mathf.CeilToInt(seconds % 1f * 10f);
		// A fraction just above .9 rounds up to 10 tenths, which becomes 0 without carrying, so
		// 3.95 gives "0:04:0".
		if (tenths == 10)
		{
			tenths = 0;
		}
		string secondsText = null;
		if (wholeSeconds < 10)
		{
			secondsText = ":0" + wholeSeconds;
		}
		else
		{
			secondsText = ":" + wholeSeconds;
		}
		string minutesText = wholeMinutes.ToString();
		return string.Concat(new string[]
		{
			minutesText,
			secondsText,
			":",
			tenths.ToString()
		});
	}

	private IEnumerator hide()
	{
		uiText.fadeOut(0f);
		// Waits a quarter second before destroying the faded text.
		yield return new WaitForSeconds(0.25f);
		removeString();
		yield break;
	}

	private void removeString()
	{
		T2D.safeDestroy<T2DString>(ref uiText);
	}

	private IEnumerator gameOver()
	{
		tweenText("DESTROYED IN " + buildString(timer), 2f);
		// Waits out the 2 s announcement plus half a second, then frees unused assets and collects
		// garbage before leaving the game.
		yield return new WaitForSeconds(2.5f);
		AsyncOperation unload = Resources.UnloadUnusedAssets();
		yield return unload;
		GC.Collect();
		// Sent before the state change; the avatar module reads this flag on its next menu entry.
		Lantalin.dispatchEvent(new PEventObject(PEvent.PrepareFanfare));
		Lantalin.instance.changeStateTo(LantalinState.Menu);
		yield break;
	}

	private IEnumerator countdown()
	{
		// Three 1 s messages follow a 0.5 s lead-in, so StartGame arrives 3.5 s after the
		// countdown starts and unpauses the timer.
		yield return new WaitForSeconds(0.5f);
		tweenText("SMASH THE CAR", 1f);
		yield return new WaitForSeconds(1f);
		tweenText("MAKE RECORD TIME", 1f);
		yield return new WaitForSeconds(1f);
		tweenText("GET READY", 1f);
		yield return new WaitForSeconds(1f);
		Lantalin.dispatchEvent(new PEventObject(PEvent.StartGame));
		yield break;
	}

	private void tweenText(string _text, float _time = 1f)
	{
		T2DString.createString<T2DString>(_text, Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold).tweenAnnouncementAndRemoval(Vector3.zero, _time);
	}
}
