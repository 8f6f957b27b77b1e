/*
 * Grants coinCount coins on pickup, doubled when either doubler flag is saved, then shows an
 * effect text and a coin explosion before destroying itself.
 */
using UnityEngine;

public class CollectableDiamond : PowerUpItem 
{
	[SerializeField] 
	private int	coinCount;

	public override void collect(GameObject _collector) 
	{
		// The field itself is doubled, so 5 becomes 10.
		if (SaveManager.loadValueBool("Coindoubler") || SaveManager.loadValueBool("Coindoubler_free"))
			coinCount = coinCount * 2;

		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, coinCount, true, false));

		Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "EXTRA COINS\n$" + coinCount, FontColor.Gold, 1.0f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, 3));

		Vector3 effectPos = transform.position;
		effectPos.y += 4f;
		
		//Spawn coin explosion effect
		T3D.instantiate("CoinExplosion", effectPos);
		Destroy (gameObject);
	    // Destroy takes effect at the end of the frame, so base.collect still runs on the live
	    // object.
	    base.collect(_collector);
	}
}
