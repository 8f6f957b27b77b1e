/*
 * On pickup it forces frenzy mode, shows a PARTY TIME effect text, notifies through the base class
 * and destroys itself.
 */
using UnityEngine;

public class CollectableFrenzy : PowerUpItem
{
	public override void collect(GameObject _collector)
	{
		Frenzy.ForceFrenzyEnter();

		Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "PARTY TIME", FontColor.Gold, 1.0f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));
		base.collect(_collector);
		Destroy(gameObject);
	}
}
