/*
 * Runs the shop screen as an event-driven module: handleEvent reacts to shop, store and buzz
 * events, mostly by starting coroutines that build or tear down the UI in timed steps. showShop
 * creates three rotating, floating 3D cans, then a container sprite, price labels, a title and a
 * go button, and removeShop destroys them again. The chosen buzz is kept in activatedBuzz, and
 * checkBuzzButtonToggle moves the chosen can forward and returns the others to their row. Most
 * creation steps check for null first, so running showShop again does not duplicate objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopModule : AbstractModule {
	public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2, -235, 0);
    public static readonly Vector3 POSITION_CONTAINER_BUTTON = new Vector3(0, -281, 0);	
	
	private T2DStateButton goButton;
	
	private GameObject buzzCan1;
	private GameObject buzzCan2;
	private GameObject buzzCan3;
	
	private BuzzType activatedBuzz = BuzzType.None;
	
	// shop texts
	private T2DString labelText1;
	private T2DString labelText2;
	private T2DString labelText3;
	
	private T2DString titleText;
	private T2DString titleTextNrg;
	private T2DString titleTextXplo;
	private T2DString titleTextLck;
	
	private T2DString tutorialUIText;
	
	// back button
	private T2DEventButton backButton;
	
	// big container
	private T2DSprite shopContainer;
	
	public override void handleEvent(PEventObject thisEvent) {
		switch (thisEvent.m_event) {
		case PEvent.EnterShop:
			Debug.Log("entershop");
			
			// Entering the shop broadcasts DeActivateBuzz, whose case below resets activatedBuzz
			// to None and sends every can back to its resting spot.
			Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
		
			// On round 1 the tutorial message comes first, and createTutorial starts showShop only
			// after its 2.5 second wait.
			if (SaveManager.loadValueInt("RoundCount") == 1) {
				StartCoroutine(createTutorial());
			} else {
				StartCoroutine(showShop());
			}
			
			// Runs alongside the shop coroutines, so the back button appears 0.25 seconds after
			// entry whichever path was taken.
			StartCoroutine(createBackButton());
			break;
		case PEvent.ExitShop:
			// Halts any pending showShop, createTutorial or createBackButton steps, so they cannot
			// create objects after removal has begun.
			StopAllCoroutines();
			
			StartCoroutine(removeShop());
			
			removeTutorial();
			removeBackButton();
			break;
		case PEvent.OpenStoreKit:
			StopAllCoroutines();
			
			StartCoroutine(removeShop());
			
			// While the store overlay is open, the back button sends BackToShop, which dispatches
			// CloseStoreKit; that case rebuilds the shop and restores BackToMenu.
			setBackButtonEvent(new PEventObject(PEvent.BackToShop));
			
			Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
			break;
		case PEvent.CloseStoreKit:
			StartCoroutine(showShop());
			
			setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
			break;
		case PEvent.ConfirmBuzzActivation:
			// The cast assumes every sender of ConfirmBuzzActivation uses a BuzzPEventObject, as
			// the can toggles built in createBuzzButton do.
			if (Lantalin.instance.state == LantalinState.Shop) {
				BuzzPEventObject buzzEvent = (BuzzPEventObject)thisEvent;
				confirmBuzzActivation(buzzEvent.buzzType, buzzEvent.price);
			}
			break;
		case PEvent.ActivateBuzz:
			BuzzPEventObject activateEvent = (BuzzPEventObject)thisEvent;
			activateBuzz(activateEvent.buzzType);
			break;
		case PEvent.DeActivateBuzz:
			activateBuzz(BuzzType.None);
			break;
		case PEvent.BackToMenu:
			Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
			Lantalin.instance.changeStateTo(LantalinState.Menu);
			break;
		case PEvent.BackToShop:
			Lantalin.dispatchEvent(new PEventObject(PEvent.CloseStoreKit));
			break;
		}
	}
	
	/// <summary>
	/// The comparison is strict, so a price equal to the coin balance is accepted: with 5 coins a
	/// price of 5 passes and a price of 6 is rejected, which re-toggles the unselected cans and
	/// broadcasts NoCoins.
	/// </summary>
	private void confirmBuzzActivation(BuzzType _buzzType, int _price) {
		if (SaveManager.loadValueInt("Coins") < _price) {
			checkBuzzButtonToggle();
			Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
			return;
		}
		
		Lantalin.dispatchEvent(new BuzzPEventObject(PEvent.ActivateBuzz, _buzzType, _price));
		updateTitleText(activatedBuzz);
	}
	
	private void activateBuzz(BuzzType _buzzType) {
		activatedBuzz = _buzzType;
		checkBuzzButtonToggle();
	}
	
	private void checkBuzzButtonToggle() {
		// Each can is handled the same way: an unselected can is toggled back on and moved to z 5
		// (the outer cans to x ±1.95), and the selected can moves forward to z 3.75 (outer cans to
		// x ±1.63). The null checks cover the times before showShop or after removeShop.
		if (activatedBuzz != BuzzType.Nrg) {
			if (buzzCan1 != null) {
				buzzCan1.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);				
				iTween.MoveTo(buzzCan1, iTween.Hash("x", -1.95f, "z", 5f));
			}
		} else {
			if (buzzCan1 != null) {
				iTween.MoveTo(buzzCan1, iTween.Hash("x", -1.63f, "z", 3.75f));
			}
		}
		
		if (activatedBuzz != BuzzType.Xpl) {
			if (buzzCan2 != null) {
				buzzCan2.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);
				iTween.MoveTo(buzzCan2, iTween.Hash("z", 5f));
			}
		} else {
			if (buzzCan2 != null) {
				iTween.MoveTo(buzzCan2, iTween.Hash("z", 3.75f));
			}
		}
		
		if (activatedBuzz != BuzzType.Lck) {
			if (buzzCan3 != null) {
				buzzCan3.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);
				iTween.MoveTo(buzzCan3, iTween.Hash("x", 1.95f, "z", 5f));
			}
		} else {
			if (buzzCan3 != null) {
				iTween.MoveTo(buzzCan3, iTween.Hash("x", 1.63f, "z", 3.75f));
			}
		}
		
		// Only the None title is set here; the other titles are set by confirmBuzzActivation.
		if (activatedBuzz == BuzzType.None) {
			updateTitleText(activatedBuzz);
		}
	}
	
	private void setBackButtonEvent(PEventObject _event) {
		if (backButton == null) return;
		
		backButton.setEvent(_event);
	}
	
	private void removeBackButton() {
		T2D.safeDestroy<T2DEventButton>(ref backButton);
	}
	
	private IEnumerator createBackButton() {
		yield return new WaitForSeconds(0.25f);
		
		backButton = gameObject.AddComponent<T2DEventButton>();
		backButton.setEntity(T2DSpriteFrames.getFrame(16));
		// Places the button 50 units in from the left screen edge in scaled units: with a width of
		// 1024 and a factor of 1 it gives -512 + 50 = -462.
		backButton.setPosition(new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 50, 0, 0));
		backButton.setTouchMultiplier(2.5f);
		backButton.tweenIn();
		
		setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
	}
	
	/// <summary>
	/// Texts and cans go at once; the container tweens out after 0.1 seconds and is destroyed 0.1
	/// seconds later, so its exit tween has time to play.
	/// </summary>
	private IEnumerator removeShop() {
		T2D.safeDestroy<T2DStateButton>(ref goButton);
		T2D.safeDestroy<T2DString>(ref labelText1);
		T2D.safeDestroy<T2DString>(ref labelText2);
		T2D.safeDestroy<T2DString>(ref labelText3);
		T2D.safeDestroy<T2DString>(ref titleText);
		
		T3D.safeDestroy(ref buzzCan1);
		T3D.safeDestroy(ref buzzCan2);
		T3D.safeDestroy(ref buzzCan3);
		
		yield return new WaitForSeconds(0.1f);
		
		if (shopContainer != null) {
			shopContainer.tweenOutPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		T2D.safeDestroy(ref shopContainer);
	}
	
	private IEnumerator showShop() {
		// The cans appear one after another, 0.075 seconds apart.
		createBuzzButton(ref buzzCan1, 1, BuzzType.Nrg);
		yield return new WaitForSeconds(0.075f);
		createBuzzButton(ref buzzCan2, 2, BuzzType.Xpl);
		yield return new WaitForSeconds(0.075f);
		createBuzzButton(ref buzzCan3, 3, BuzzType.Lck);
		yield return new WaitForSeconds(0.25f);
		
		if (shopContainer == null) {
			shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame(20), POSITION_SHOP_CONTAINER, 0, 0);
			shopContainer.tweenInPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		createLabelText(ref labelText1, 1);
		createLabelText(ref labelText2, 2);
		createLabelText(ref labelText3, 3);
		
		if (titleText == null) {
			titleText = T2DString.createString<T2DString>("buzz up?", new Vector3(0, 175, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		}
		
		if (goButton == null) {
			goButton = gameObject.AddComponent<T2DStateButton>();
			goButton.setStateTo(LantalinState.Game);
			goButton.setEntity(T2DSpriteFrames.getFrame(21));
			goButton.setPosition(new Vector3(0, -264, 0));
			goButton.tweenIn();
		}
	}
	
	private void UpdateNoCoinsTitle() {
		titleText.bounceOnceFast(0);
		titleText.setText("no coins?");
	}
	
	/// <summary>
	/// Returns early when no title exists, for example when a DeActivateBuzz arrives before
	/// showShop has created it or after removeShop.
	/// </summary>
	private void updateTitleText(BuzzType _t) {
		if (titleText == null) return;
		
		switch (_t) {
		case BuzzType.None:
			titleText.setText("buzz up?");
			titleText.bounceOnceFast(0);
			break;
		case BuzzType.Nrg:
			titleText.setText("FASTER ACTION");
			titleText.bounceOnceFast(0);
			break;
		case BuzzType.Xpl:
			titleText.setText("EXPLOSIVE DESTRUCTION");
			titleText.bounceOnceFast(0);
			break;
		case BuzzType.Lck:
			titleText.setText("LUCKY MOMENTS");
			titleText.bounceOnceFast(0);
			break;
		}
	}
	
	private void createLabelText(ref T2DString _entity, int _number) {
		// The price comes from WEAPON_ACTIVATION_COST at index _number - 1, and x = -500 + 250 *
		// _number gives -250, 0 and 250 for cans 1 to 3.
		T2D.safeString(ref _entity, "$"+Constants.WEAPON_ACTIVATION_COST[_number - 1],
			new Vector3(-500 + 250 * _number, -165, 0), 
			0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
	}
	
	private void createBuzzButton(ref GameObject _entity, int _number, BuzzType _buzzType) {
		if (_entity == null) {
			// x = -3.9 + 1.95 * _number gives -1.95, 0 and 1.95, the same resting positions
			// checkBuzzButtonToggle returns the cans to.
			_entity = T3D.instantiate("Buzz" + _number, new Vector3(-3.9f + _number * 1.95f, 1, 5));
			T3D.makeRotating(_entity, new Vector3(0, 20, 0));
			T3D.makeFloating(_entity, new Vector3(0, 0.00075f, 0), 0.75f);
			// The toggle carries the same price as the matching label, so the confirmation check
			// and the displayed price agree.
			T3D.makeToggleButton(_entity, new BuzzPEventObject(PEvent.ConfirmBuzzActivation, _buzzType, Constants.WEAPON_ACTIVATION_COST[_number - 1]), new PEventObject(PEvent.DeActivateBuzz));
		}
	}
	
	private IEnumerator createTutorial() {
		tutorialUIText = T2DString.createString<T2DString>("Use coins\nto Buzz Up", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		// The announcement lasts 2.5 seconds, matching the wait before the shop is built.
		tutorialUIText.tweenAnnouncementAndRemoval(Vector3.zero, 2.5f);

		yield return new WaitForSeconds(2.5f);
		
		StartCoroutine(showShop());
	}

	private void removeTutorial() {
		T2D.safeDestroy<T2DString>(ref tutorialUIText);
	}
}
