/*
 * Keeps seven multipliers on the player's speed. Whenever one changes, it multiplies them into
 * totals and broadcasts the totals through three events. Movement uses every modifier except
 * weaponSpeedModifier, while animation uses only bonus, slow motion, weapon and shoe. The
 * slow-motion and bonus values follow SloMo and PowerupSpeed events, and shoe is set by level.
 * Start broadcasts once, so listeners added during Awake get initial totals.
 */
using UnityEngine;
using System;

/* Control affecting player's speed.
 * Enables implementing new features without breaking others by using modifier system.
 * Some multipliers do not stack, planned in advance.
 */
public class PlayerSpeed : MonoBehaviour 
{
	public event Action<float> attackAnimationSpeedChange;
	public event Action<float> movementAnimationSpeedChange;
	public event Action<float> movementSpeedChange;
	
	/// <summary>
	/// Each modifier starts at 1, the neutral factor, so an unset effect leaves the products
	/// unchanged.
	/// </summary>
	private float m_bonusSpeedModifier = 1;
	private float m_slowMotionModifier = 1;
	private float m_sprintingModifier = 1;
	private float m_weaponSpeedModifier = 1;
	private float m_weaponMoveSpeedModifier = 1;
	private float m_shoeSpeedModifier = 1;
	private float m_sizeSpeedModifier = 1;
	
	#region Getter and setters.
	public float bonusSpeedModifier 
	{
		get { return m_bonusSpeedModifier; }
		set 
		{
			// Each setter broadcasts right away, so setting three modifiers in a row fires every
			// event three times.
			m_bonusSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float slowMotionModifier 
	{
		get { return m_slowMotionModifier; }
		set
		{
			m_slowMotionModifier = value;
			recalculateTotals();
		}
	}
	
	public float sprintingModifier 
	{
		get { return m_sprintingModifier; }
		set
		{
			m_sprintingModifier = value;
			recalculateTotals();
		}
	}
	
	public float weaponSpeedModifier 
	{
		get { return m_weaponSpeedModifier; }
		set
		{
			m_weaponSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float weaponMoveSpeedModifier 
	{
		get { return m_weaponMoveSpeedModifier; }
		set
		{
			m_weaponMoveSpeedModifier = value;
			recalculateTotals();
		}
	}

	public float shoeSpeedModifier
	{
		get { return m_shoeSpeedModifier; }
		set
		{
			m_shoeSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float sizeSpeedModifier
	{
		get { return m_sizeSpeedModifier; }
		set
		{
			m_sizeSpeedModifier = value;
			recalculateTotals();
		}
	}
	#endregion

	public void Awake()
	{
		initializeListeners();
	}
	
	public void Start() 
	{
		recalculateTotals();
	}

	/// <summary>
	/// Unsubscribing first keeps repeated calls from registering a handler twice.
	/// </summary>
	public void initializeListeners() {
		SloMo.timeFlowChanged -= onTimeScaleChange;
		SloMo.timeFlowChanged += onTimeScaleChange;
		PowerupSpeed.BonusSpeedStarted -= onBonusSpeedEnable;
		PowerupSpeed.BonusSpeedStarted += onBonusSpeedEnable;
		PowerupSpeed.BonusSpeedEnded -= onBonusSpeedDisable;
		PowerupSpeed.BonusSpeedEnded += onBonusSpeedDisable;
	}

	private void OnDestroy()
	{
		SloMo.timeFlowChanged -= onTimeScaleChange;
		PowerupSpeed.BonusSpeedStarted -= onBonusSpeedEnable;
		PowerupSpeed.BonusSpeedEnded -= onBonusSpeedDisable;
	}
	
	private void recalculateTotals() 
	{
		// Example: bonus 1.5, sprint 1.8 and shoe 1.2 with the rest at 1 give a movement total of
		// 3.24. Animation has no sprint factor, so it gets 1.8.
		float totalMovement = bonusSpeedModifier * slowMotionModifier * sprintingModifier * weaponMoveSpeedModifier * shoeSpeedModifier * sizeSpeedModifier;
		float totalAnimationSpeed = bonusSpeedModifier * slowMotionModifier * weaponSpeedModifier * shoeSpeedModifier;
		
		if (attackAnimationSpeedChange != null) { attackAnimationSpeedChange(totalAnimationSpeed); }
		if (movementAnimationSpeedChange != null) { movementAnimationSpeedChange(totalMovement); }
		if (movementSpeedChange != null) { movementSpeedChange(totalMovement); }
	}
	
	/// <summary>
	/// Time scale 0.5 gives a modifier of 2 through 1/0.5, and time scale 2 also gives 2, so a
	/// change either way away from 1 raises the modifier.
	/// </summary>
	private void onTimeScaleChange(float _newTimeScale)
	{
		// Affect to the rate that can be altered by time-scaling.
		if (_newTimeScale == 1) { m_slowMotionModifier = 1;	}
		else if (_newTimeScale < 1) { m_slowMotionModifier = 1 / _newTimeScale;	} 
		else { m_slowMotionModifier = 1 * _newTimeScale; }

		// The field is written directly, bypassing the setter, so this call is the only broadcast.
		recalculateTotals();
	}

	/* Level 1: +0.1 (Wooden)
	 * Level 2: +0.2 (Brass)
	 * Level 3: +0.3 (Scrap)
	 * Level 4: +0.4 (Diamond)
	 * Level 5: +0.5 (Ultimate)
	 */
	public void setSpeedModifier(int level) 
	{
		// Any level outside 1 to 5, such as 0 or 6, falls back to 1, the neutral factor.
		switch (level) 
		{
			case 1:
				shoeSpeedModifier = 1.1f;
				break;	
			case 2:
				shoeSpeedModifier = 1.2f;
				break;
			case 3:
				shoeSpeedModifier = 1.3f;
				break;
			case 4:
				shoeSpeedModifier = 1.4f;
				break;
			case 5:
				shoeSpeedModifier = 1.5f;
				break;
			default:
				shoeSpeedModifier = 1f;
				break;
		}
	}

	private void onBonusSpeedEnable()
	{
		// The value is set outright rather than multiplied, so a second start while active leaves
		// it at 1.5, and the first end resets it to 1.
		bonusSpeedModifier = 1.5f;
	}

	private void onBonusSpeedDisable()
	{
		bonusSpeedModifier = 1;
	}
}
