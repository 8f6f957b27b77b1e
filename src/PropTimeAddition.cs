/*
 * On die, dispatches an integer time bonus and a gold bouncing text showing it, such as "+5
 * seconds".
 */
using UnityEngine;

public class PropTimeAddition : MonoBehaviour {

    [SerializeField] private int timeAddition;

    public void die()
    {
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.AddTime, timeAddition));
		Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText,  "+" + timeAddition + " seconds", FontColor.Gold, 0.6f, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, 3));
	}
}
