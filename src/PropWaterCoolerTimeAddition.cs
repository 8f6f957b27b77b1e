/*
 * Works out a time bonus once, on wake, from a saved upgrade level. On die it dispatches that
 * bonus and a gold bouncing text showing it.
 */
using UnityEngine;

public class PropWaterCoolerTimeAddition : MonoBehaviour {

    public const float DEFAULT_TIME_BONUS = 5f;
    public const float PER_LEVEL_TIME_BONUS_INCREASE = 0.25f;

    private float timeAddition;

    void Awake()
    {
        // Each saved level adds a quarter second. For example, level 4 gives 5 + 4 × 0.25 = 6
        // seconds.
        timeAddition = DEFAULT_TIME_BONUS + SaveManager.loadValueInt("UiWaterCooler") * PER_LEVEL_TIME_BONUS_INCREASE;
    }

    public void die()
    {
        Lantalin.dispatchEvent(new FloatPEventObject(PEvent.AddTime, timeAddition));
        Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "+" + timeAddition + " seconds", FontColor.Gold, 0.6f, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, 3));
    }
}
