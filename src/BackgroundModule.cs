/*
 * Manages full-screen background overlays, flashes and coloured screen borders in response to game
 * events. Each overlay slot field holds at most one live T2DBackground. showBackground does
 * nothing while a slot is filled, and hideBackground fades the overlay out and empties the slot,
 * so callers hide first when they need a new alpha or fade time. Borders follow one priority: cyan
 * for double points wins over magenta for frenzy, and both are dropped while the timer sleeps.
 */
using UnityEngine;

public class BackgroundModule : AbstractModule
{
	private T2DScreenBorders screenBorders;

	private T2DBackground backgroundSolid;

	private T2DBackground backgroundGradientIn;

	private T2DBackground backgroundGradientOut;

	private T2DTopScreenBorder topScreenBorder;

	private const float ALPHA_SUNSHINE = 0.2f;

	private const float ALPHA_SOLID_MENU = 0.45f;

	private const float ALPHA_SOLID_INGAME = 0.45f;

	private const float ALPHA_SOLID_DAMAGE = 1f;

	public BackgroundModule()
	{
	}

	public override void handleEvent(PEventObject _thisEvent)
	{
		switch (_thisEvent.m_event)
		{
			case PEvent.EnterMenu:
				// If a solid background already exists, it is kept unchanged.
				showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(9), Color.black, ALPHA_SOLID_MENU, 0f);
				break;
			case PEvent.ExitGame:
				StopAllCoroutines();
				hideBackground(ref backgroundGradientIn, 0f);
				break;
			case PEvent.StartTutorial:
				hideBackgrounds(0.1f);
				flashScreen(Color.white);
				break;
			case PEvent.EnterGame:
			case PEvent.ExitTutorial:
				showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(9), Color.black, ALPHA_SOLID_INGAME, 0.5f);
				hideScreenBorders();
				break;
			case PEvent.StartGame:
				hideBackgrounds(0.1f);
				flashScreen(Color.white);
				break;
			case PEvent.GameOver:
				StopAllCoroutines();
				hideScreenBorders();
				// Emptying the slots first lets the next call build a new solid overlay with this
				// alpha and fade time.
				hideBackgrounds(0f);
				showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(9), Color.black, 0.45f, 0.1f);
				break;
			case PEvent.Pause:
				StopAllCoroutines();
				hideScreenBorders();
				hideBackgrounds(0f);
				showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(9), Color.black, 0.45f, 0.25f);
				break;
			case PEvent.Resume:
				hideBackgrounds(0.25f);
				// Restores borders by priority, checking double points before frenzy.
				if (CollectableDoublePoints.isActive())
				{
					showScreenBorders(Color.cyan, true);
				}
				else if (Frenzy.isInFrenzy())
				{
					showScreenBorders(Color.magenta, true);
				}
				break;
			case PEvent.EnterFrenzy:
				// Double points owns the border while active, so frenzy shows magenta only
				// otherwise.
				if (!CollectableDoublePoints.isActive())
				{
					showScreenBorders(Color.magenta, true);
				}
				flashScreen(Color.white);
				break;
			case PEvent.ExitFrenzy:
				StopAllCoroutines();
				// Keeps the cyan border if double points is still running.
				if (!CollectableDoublePoints.isActive())
				{
					hideScreenBorders();
				}
				flashScreen(Color.white);
				break;
			case PEvent.DoublePointsStarted:
				flashScreen(Color.white);
				hideScreenBorders();
				showScreenBorders(Color.cyan, true);
				break;
			case PEvent.DoublePointsEnded:
				flashScreen(Color.white);
				hideScreenBorders();
				if (Frenzy.isInFrenzy())
				{
					showScreenBorders(Color.magenta, true);
				}
				break;
			case PEvent.TimerSleepStarted:
				// Borders are removed while the timer sleeps; TimerSleepEnded puts back whichever
				// one still applies.
				if (Frenzy.isInFrenzy() || CollectableDoublePoints.isActive())
				{
					hideScreenBorders();
				}
				break;
			case PEvent.TimerSleepEnded:
				if (CollectableDoublePoints.isActive())
				{
					showScreenBorders(Color.cyan, true);
				}
				else if (Frenzy.isInFrenzy())
				{
					showScreenBorders(Color.magenta, true);
				}
				break;
			case PEvent.ScreenSwitched:
			{
				IntPEventObject intPEventObject = (IntPEventObject)_thisEvent;
				if (intPEventObject.m_int == 0)
				{
				}
				break;
			}
			case PEvent.PreScreenShotEffects:
				flashScreen(Color.white);
				break;
		}
	}

	/// <summary>
	/// The ref parameter lets the helper store the new component in the caller's slot field.
	/// </summary>
	private void showBackground(ref T2DBackground _targetEffect, T2DSpriteFrame _spriteFrame, Color _color, float _alpha, float _tweenDuration = 0f)
	{
		if (_targetEffect != null)
		{
			return;
		}
		_targetEffect = base.gameObject.AddComponent<T2DBackground>();
		_targetEffect.setSpriteFrame(_spriteFrame);
		_targetEffect.setColor(_color);
		_targetEffect.fadeIn(_alpha, _tweenDuration);
		_targetEffect.setRotation(0.05f);
	}

	private void hideBackgrounds(float _tweenDuration = 0f)
	{
		hideBackground(ref backgroundSolid, _tweenDuration);
		hideBackground(ref backgroundGradientIn, _tweenDuration);
		hideBackground(ref backgroundGradientOut, _tweenDuration);
	}

	private void hideBackground(ref T2DBackground _targetEffect, float _tweenDuration = 0f)
	{
		if (_targetEffect == null)
		{
			return;
		}
		_targetEffect.fadeOutAndDestroy(_tweenDuration);
		// Emptying the slot lets a later showBackground create a fresh overlay.
		_targetEffect = null;
	}

	private void showScreenBorders(Color _color, bool _animate)
	{
		// Only devices above tier 1 get borders; on others this does nothing and leaves any
		// existing border in place.
		if (TheDevice.performanceTier > 1)
		{
			hideScreenBorders();
			screenBorders = base.gameObject.AddComponent<T2DScreenBorders>();
			screenBorders.setColor(_color);
			screenBorders.setAnimate(_animate);
		}
	}

	private void flashScreen(Color _color)
	{
		// Each flash adds its own component, which is not kept in any field.
		base.gameObject.AddComponent<T2DBackground>().flash(_color);
	}

	private void showTopScreenBorder(Color _color)
	{
		hideTopScreenBorder();
		topScreenBorder = base.gameObject.AddComponent<T2DTopScreenBorder>();
		topScreenBorder.setColor(_color);
	}

	private void hideTopScreenBorder()
	{
		if (topScreenBorder == null)
		{
			return;
		}
		topScreenBorder.destroy();
		topScreenBorder = null;
	}

	private void hideScreenBorders()
	{
		if (screenBorders == null)
		{
			return;
		}
		screenBorders.destroy();
		screenBorders = null;
	}
}
