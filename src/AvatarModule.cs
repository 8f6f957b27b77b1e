/*
 * Drives the menu avatar, a 3D character spawned once in Awake and then shown, hidden, moved
 * between a menu and an in-game placement, and animated in response to game events. handleEvent is
 * the entry point. Before starting a menu, game or splash transition it stops running coroutines,
 * so only one transition runs at a time. It also sets the idle flag and schedule that Update reads
 * each frame to cycle idle clips. Clip changes go through playAnimation, crossFadeAnimation or
 * crossFadeQueuedAnimation, which skip missing clips and broadcast an AvatarAnimation event with
 * the clip name.
 */
using System;
using System.Collections;
using UnityEngine;

public class AvatarModule : AbstractModule
{
	private readonly Vector3 inGamePosition = new Vector3(0f, 1.7f, 2f);

	private readonly Vector3 inMenuPosition = new Vector3(0f, 0.9f, 2f);

	private GameObject avatar;

	private Transform avatarHead;

	/// <summary>
	/// Scale the prefab was spawned with, kept so transitionToMenu can restore it after Awake
	/// shrinks the avatar to zero.
	/// </summary>
	private Vector3 originalScale;

	/// <summary>
	/// Only its z (300) is used, as the depth of the points the two convert methods return.
	/// </summary>
	private Vector3 defaultLookPosition = new Vector3(0f, 0f, 300f);

	/// <summary>
	/// Last head rotation applied by LookAt; identity means it has not been seeded yet.
	/// </summary>
	private Quaternion prevRotation;

	private Quaternion restRotation;

	private Vector3 restLookPosition;

	/// <summary>
	/// Slerp rate in LookAt, multiplied by frame time: at 60 fps, 10 × 0.0167 moves the head about
	/// a sixth of the remaining angle per call.
	/// </summary>
	private float lookSpeed = 10f;

	/// <summary>
	/// Set by PrepareFanfare and consumed by the next EnterMenu or CloseRewardLottery, whose
	/// transition then ends on the coining clip instead of the welcome.
	/// </summary>
	private bool prepareFanfare;

	private bool inMenuState;

	/// <summary>
	/// Crossfade length for the next idle pick; a fanfare raises it to 0.5 for one pick and Update
	/// resets it to 0.4 afterwards.
	/// </summary>
	private float nextIdleAnimationCrossfade = 0.4f;

	/// <summary>
	/// While true, Update picks a new idle clip each time nextIdleAnimationTime passes.
	/// </summary>
	public bool idle;

	private float nextIdleAnimationTime;

	private string currentIdleAnimation;

	private string[] idleAnimations = new string[]
	{
		"menuIdleLoop1"
	};

	private string[] idleSpecialAnimations = new string[]
	{
		"menuIdleSpecial1",
		"menuIdleSpecial2"
	};

	/// <summary>
	/// Counts idle picks; on the third pick a special clip replaces the loop and the count
	/// restarts.
	/// </summary>
	private int idleSpecialCounter;

	public AvatarModule()
	{
	}

	public override void Awake()
	{
		base.Awake();

		// If the prefab can't be created, the component destroys itself rather than run without an
		// avatar.
		avatar = T3D.instantiateRaw("Avatar", null, null);

		if (avatar == null)
		{
			GameObject.Destroy(this);
		}
		else
		{
			// Rest look target for LookAt: the screen point at the horizontal centre and 80% up
			// the viewport.
			restLookPosition = Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0.8f, 0f));
			avatarHead = GameObject.Find("Avatar/Armature/Bust/Head").transform;
			originalScale = avatar.transform.localScale;
			// Starts invisible; transitionToMenu restores originalScale.
			avatar.transform.localScale = Vector3.zero;
			// One-shot clips play once and stop; only the tutorial loop bounces back and forth.
			avatar.animation["menuUnpause"].wrapMode = WrapMode.Once;
			avatar.animation["menuTransitionIn"].wrapMode = WrapMode.Once;
			avatar.animation["menuTransitionOut"].wrapMode = WrapMode.Once;
			avatar.animation["gameScore1"].wrapMode = WrapMode.Once;
			avatar.animation["gameScoreFrenzy"].wrapMode = WrapMode.Once;
			avatar.animation["menuCountdown"].wrapMode = WrapMode.Once;
			avatar.animation["menuEnterWelcome"].wrapMode = WrapMode.Once;
			avatar.animation["menuIdleSpecial1"].wrapMode = WrapMode.Once;
			avatar.animation["menuIdleSpecial2"].wrapMode = WrapMode.Once;
			avatar.animation["menuBoostSelected"].wrapMode = WrapMode.Once;
			avatar.animation["menuNoCoins"].wrapMode = WrapMode.Once;
			avatar.animation["menuScoring"].wrapMode = WrapMode.Once;
			avatar.animation["menuFanfareHighscore"].wrapMode = WrapMode.Once;
			avatar.animation["menuFanfareNormal1"].wrapMode = WrapMode.Once;
			avatar.animation["menuFanfareNormal2"].wrapMode = WrapMode.Once;
			avatar.animation["menuFanfareNormal3"].wrapMode = WrapMode.Once;
			avatar.animation["menuFanfareRich"].wrapMode = WrapMode.Once;
			avatar.animation["menuTutorialLoop"].wrapMode = WrapMode.PingPong;
		}
	}

	public override void handleEvent(PEventObject thisEvent)
	{
		switch (thisEvent.m_event)
		{
			case PEvent.EnterMenu:
			case PEvent.CloseRewardLottery:
				// Re-enabling lets Update resume idle cycling.
				enabled = true;
				showAvatar();
				StopAllCoroutines();
				// The flag is read here and cleared on the next line, so one PrepareFanfare
				// affects only this menu entry.
				StartCoroutine(transitionToMenu(prepareFanfare));
				prepareFanfare = false;
				inMenuState = true;
				break;
			case PEvent.PrepareFanfare:
				prepareFanfare = true;
				break;
			case PEvent.ExitMenu:
			case PEvent.OpenCoinGuyAdvert:
				// Disabling stops Update, but the transition coroutine started below keeps
				// running, because disabling a MonoBehaviour does not stop its coroutines.
				enabled = false;
				inMenuState = false;
				StopAllCoroutines();
				StartCoroutine(transitionToGame());
				break;
			case PEvent.EnterShop:
			case PEvent.StartGame:
				enabled = false;
				hideAvatar();
				break;
			case PEvent.ExitGame:
				enabled = true;
				showAvatar();
				break;
			case PEvent.DiscButtonPress:
				// Cancels any delayed idle replay or transition so it cannot override the tap-hold
				// clip.
				StopAllCoroutines();
				// With idle false, Update also clears currentIdleAnimation.
				idle = false;
				crossFadeAnimation("menuTapHoldLoop", 0.6f);
				break;
			case PEvent.DiscButtonReleaseOutside:
				idle = true;
				crossFadeAnimation("menuIdleLoop1", 0.2f);
				break;
			case PEvent.StartUpdatingScores:
				crossFadeAnimation("menuScoring", 0.1f);
				break;
			case PEvent.Fanfare:
			{
				IntPEventObject fanfareEvent = (IntPEventObject)thisEvent;
				// Integer Random.Range excludes the maximum, so this picks menuFanfareNormal1 to
				// 3.
				string fanfareAnimation = "menuFanfareNormal" + UnityEngine.Random.Range(1, 4);
				float fadeLength = 0.3f;
				// A value of 3 picks the rich clip and 5 the high-score clip; any other value
				// keeps the random normal clip.
				switch (fanfareEvent.m_int)
				{
					case 3:
						fanfareAnimation = "menuFanfareRich";
						fadeLength = 0.2f;
						break;
					case 5:
						fanfareAnimation = "menuFanfareHighscore";
						fadeLength = 0.3f;
						break;
				}
				crossFadeAnimation(fanfareAnimation, fadeLength);
				// Idle takes over half a second before the fanfare ends, fading in over that same
				// half second. For a 3 s clip, FanfareHighlight is sent at 2.01 s, idle starts at
				// 2.5 s and FanfareOver is sent at 3 s.
				nextIdleAnimationCrossfade = 0.5f;
				float length = avatar.animation[fanfareAnimation].length;
				nextIdleAnimationTime = UnityEngine.Time.time + length - 0.5f;
				dispatchDelayedEvent(length * 0.67f, new PEventObject(PEvent.FanfareHighlight));
				dispatchDelayedEvent(avatar.animation[fanfareAnimation].length, new PEventObject(PEvent.FanfareOver));
				idle = true;
				break;
			}
			case PEvent.ResetApplication:
				StopAllCoroutines();
				StartCoroutine(transitionToSplash());
				break;
			case PEvent.Pause:
				enabled = true;
				showAvatar();
				// A 3 s fade gives a slow blend into the pause loop.
				crossFadeAnimation("menuPauseLoop", 3f);
				break;
			case PEvent.Resume:
				enabled = false;
				hideAvatar();
				break;
			case PEvent.StartCountdown:
				StartCoroutine(countdown());
				break;
		}
	}

	public void Update()
	{
		// Idle cycling is suspended while the game or shop state is active.
		if (Lantalin.instance.state == LantalinState.Game || Lantalin.instance.state == LantalinState.Shop)
		{
			return;
		}
		if (idle && Time.time >= nextIdleAnimationTime)
		{
			// Only one regular idle clip exists, so this always picks menuIdleLoop1.
			string nextAnimation = idleAnimations[UnityEngine.Random.Range(0, idleAnimations.Length)];
			idleSpecialCounter++;
			// Counts 1 and 2 play the loop; count 3 swaps in a random special and resets to 0.
			if (idleSpecialCounter > 2)
			{
				nextAnimation = idleSpecialAnimations[UnityEngine.Random.Range(0, idleSpecialAnimations.Length)];
				idleSpecialCounter = 0;
			}
			// When the same clip repeats, a delayed Play restarts it after the crossfade time, and
			// the next pick waits the clip's full length.
			if (nextAnimation == currentIdleAnimation)
			{
				StartCoroutine(playAnimation(nextAnimation, nextIdleAnimationCrossfade));
				nextIdleAnimationTime = Time.time + avatar.animation[nextAnimation].length;
			}
			else
			{
				// When the clip changes, the next pick is due one crossfade length early, so the
				// following fade overlaps the end of this clip.
				crossFadeAnimation(nextAnimation, nextIdleAnimationCrossfade);
				nextIdleAnimationTime = Time.time + avatar.animation[nextAnimation].length - nextIdleAnimationCrossfade;
			}
			currentIdleAnimation = nextAnimation;
			nextIdleAnimationCrossfade = 0.4f;
		}
		else if (!idle)
		{
			// Forgetting the current clip makes the first pick after idle resumes take the
			// crossfade path.
			currentIdleAnimation = string.Empty;
		}
	}

	private void LookAt(Vector3 touchPosition)
	{
		// Turns the screen point into a world target, shifts y by 500, mirrors it through the
		// origin, then sets its z to 400 beyond the head.
		Vector3 lookTarget = Camera.main.ScreenToWorldPoint(touchPosition);
		lookTarget.y -= 500f;
		lookTarget *= -1f;
		lookTarget.z = avatarHead.position.z;
		lookTarget.z += 400f;
		// Seeds from the head's current pose so the first Slerp starts where the head actually is.
		if (prevRotation == Quaternion.identity)
		{
			prevRotation = avatarHead.rotation;
		}
		// Vector3.right serves as the up axis of the look rotation.
		Quaternion targetRotation = Quaternion.LookRotation(lookTarget - avatarHead.position, Vector3.right);
		// Each call moves only part of the way, so the single call in countdown turns the head
		// partly toward its rest target.
		prevRotation = Quaternion.Slerp(prevRotation, targetRotation, Time.deltaTime * lookSpeed);
		avatarHead.rotation = prevRotation;
	}

	private Vector3 convertTouchToWorld(Vector3 position)
	{
		// Offset from the screen's top-right corner, converted to UI scale and mirrored around the
		// avatar's position at depth 300.
		Vector3 screenOffset = Camera.main.WorldToScreenPoint(position) - new Vector3(Screen.width, Screen.height, 0f);
		screenOffset *= Lantalin.screenInverseScaleFactor;
		return new Vector3(-screenOffset.x + avatar.transform.position.x, -screenOffset.y + avatar.transform.position.y, defaultLookPosition.z);
	}

	private Vector3 convertLantalinToWorld(Vector3 position)
	{
		// Works like convertTouchToWorld, but measures from the screen centre.
		Vector3 screenOffset = Camera.main.WorldToScreenPoint(position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		screenOffset *= Lantalin.screenInverseScaleFactor;
		return new Vector3(-screenOffset.x + avatar.transform.position.x, -screenOffset.y + avatar.transform.position.y, defaultLookPosition.z);
	}

	private IEnumerator countdown()
	{
		// Stops quietly if the avatar or its countdown clip is missing.
		if (avatar == null || avatar.animation == null || avatar.animation["menuCountdown"] == null)
		{
			yield break;
		}
		crossFadeAnimation("menuCountdown", 0.4f);
		// Waits for the countdown clip to finish before switching to the in-game idle.
		yield return new WaitForSeconds(avatar.animation["menuCountdown"].length);
		playAnimation("gameIdleLoop1");
		LookAt(restLookPosition);
		yield break;
	}

	private void showAvatar()
	{
		if (avatar.activeSelf)
		{
			return;
		}
		avatar.SetActive(true);
	}

	private void hideAvatar()
	{
		if (!avatar.activeSelf)
		{
			return;
		}
		avatar.SetActive(false);
		// Hiding also stops pending transitions and delayed idle replays.
		StopAllCoroutines();
	}

	private IEnumerator transitionToMenu(bool transitionToFanfare)
	{
		// The shrink-out clip plays first, so the move and resize below happen once that clip has
		// run.
		crossFadeAnimation("menuTransitionOut", 0.1f);
		yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
		avatar.transform.position = inMenuPosition;
		avatar.transform.localScale = originalScale;
		playAnimation("menuTransitionIn");
		yield return new WaitForSeconds(avatar.animation["menuTransitionIn"].length);
		// The fanfare path leaves idle unchanged; the later Fanfare event sets it and the idle
		// schedule.
		if (transitionToFanfare)
		{
			crossFadeAnimation("menuCoining", 0.1f);
		}
		else
		{
			playAnimation("menuEnterWelcome");
			idle = true;
			// The first idle pick starts 0.4 s before the welcome ends, matching the default 0.4 s
			// crossfade.
			nextIdleAnimationTime = Time.time + avatar.animation["menuEnterWelcome"].length - 0.4f;
		}
		yield break;
	}

	private IEnumerator transitionToGame()
	{
		crossFadeAnimation("menuTransitionOut", 0.1f);
		yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
		// Position and half scale are set before deactivating, so a later showAvatar brings the
		// avatar back at the in-game placement.
		avatar.transform.position = inGamePosition;
		avatar.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		avatar.SetActive(false);
		yield break;
	}

	private IEnumerator transitionToAdditionalScreens()
	{
		// Keeps Update from overriding this sequence with idle clips.
		idle = false;
		crossFadeAnimation("menuTransitionOut", 0.1f);
		yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
		avatar.transform.position = new Vector3(0f, 1.7f, 2f);
		avatar.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		playAnimation("menuTransitionIn");
		// gameScore1 starts 0.2 s before the transition-in clip ends.
		yield return new WaitForSeconds(avatar.animation["menuTransitionIn"].length - 0.2f);
		crossFadeAnimation("gameScore1", 0.1f);
		// CompleteOthers queues the shop loop to start once the running clips finish.
		crossFadeQueuedAnimation("menuShopLoop", 0.3f, QueueMode.CompleteOthers);
		yield break;
	}

	private IEnumerator transitionToSplash()
	{
		crossFadeAnimation("menuTransitionOut", 0.1f);
		yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
		// Zero scale hides the avatar while it stays active.
		avatar.transform.localScale = Vector3.zero;
		idle = false;
		yield break;
	}

	private IEnumerator playAnimation(string _animation, float _delay)
	{
		// Delayed wrapper that Update uses to replay the same idle clip.
		yield return new WaitForSeconds(_delay);
		playAnimation(_animation);
		yield break;
	}

	private void playAnimation(string _animation)
	{
		if (avatar == null)
		{
			return;
		}
		if (avatar.animation == null)
		{
			return;
		}
		// Unknown clip names are ignored rather than played.
		if (avatar.animation[_animation] == null)
		{
			return;
		}
		avatar.animation.Play(_animation);
		// The broadcast only happens after a clip has actually started.
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
	}

	private void crossFadeAnimation(string _animation, float _fadeLength)
	{
		if (avatar == null)
		{
			return;
		}
		if (avatar.animation == null)
		{
			return;
		}
		if (avatar.animation[_animation] == null)
		{
			return;
		}
		// CrossFade fades the other clips out over _fadeLength seconds while this one fades in.
		avatar.animation.CrossFade(_animation, _fadeLength);
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
	}

	private void crossFadeQueuedAnimation(string _animation, float _fadeLength, QueueMode _queueMode)
	{
		if (avatar == null)
		{
			return;
		}
		if (avatar.animation == null)
		{
			return;
		}
		if (avatar.animation[_animation] == null)
		{
			return;
		}
		avatar.animation.CrossFadeQueued(_animation, _fadeLength, _queueMode);
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
	}
}
