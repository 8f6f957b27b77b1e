/*
 * Lists sprite frames whose int values index T2DSpriteFrames, and a shop item that shows them as a
 * T2D button. createButton builds the button only once, createLockedButton adds a shadow sprite,
 * and unlockEnumeration tweens both out before rebuilding the button with the unlocked frame.
 */
using UnityEngine;
using System.Collections;

public enum WeaponShopSprite {
	Merimies,
	Hirvimies,
	Nimikaali,
	Lrp,
	Purukumi,
	Suklaakuusi,
	Murkina,
	Livarius,
	Pitko,
	Pata,
	Mylly,
	Hevimurkina,
	Metsavakooja,
	Buumerangi,
	Geisha,
	Kayttoesine,
	Hjelt,
	Pilli,
	UnlockPullOutGunFerret,
	Impuuti,
	Cestarius,
	Jaatelo,
	DailyRewardLocked,
    DailyRewardUnlocked,
    VideoGet
}

public class WeaponShopItem : MonoBehaviour
{
	[SerializeField] private WeaponShopSprite unlockedSprite;
	[SerializeField] private WeaponShopSprite lockedSprite;
	[SerializeField] private WeaponShopSprite lockedSpriteShadow;
	[SerializeField] public int prize;
	
	private T2DEventButton myButton;
	private T2DSprite myBackround;
	
	public void setLocked( bool _locked )
	{
	}

	private void createButton( WeaponShopSprite _sprite )
	{
		// The cast picks the frame, so reordering the enum changes which frame each name shows.
		T2DSpriteFrame sf = T2DSpriteFrames.getFrame( (int) _sprite );
		// Only the first call builds a button; later calls keep the existing one.
		if ( myButton == null ) {
			myButton = gameObject.AddComponent<T2DEventButton>();
			myButton.setEvent( new PEventObject( PEvent.RestorePurchases ) );
			myButton.setEntity( sf );
			// x is half the frame width plus 100 left of 0; y is 50 above -orthographicSize.
			myButton.setPosition( new Vector3( - sf.width * 0.5f - 100f, -Camera.main.orthographicSize + 50f, 0 ) );
			myButton.tweenIn();
		}
	}

	private void createLockedButton()
	{
		createButton( lockedSprite );
		myBackround = T2D.createSprite( T2DSpriteFrames.getFrame( (int) lockedSpriteShadow ), Vector3.zero, 0, 0 );
		myBackround.tweenInPosition();
	}
	
	private IEnumerator unlockEnumeration()
	{
		myButton.tweenOut();
		myBackround.fadeOut();
		
		yield return new WaitForSeconds( 0.1f );
		
		// createButton below builds only when myButton is null, so it depends on safeDestroy
		// clearing the field through ref.
		T2D.safeDestroy( ref myButton );
		T2D.safeDestroy( ref myBackround );
		
		createButton( unlockedSprite );
	}
}
