/*
 * Builds and tears down the buzz shop screen in response to PEvents. EnterShop clears any active
 * buzz, shows a short tutorial caption first when RoundCount is 1, then runs showShop, and adds a
 * back button after a delay. Coroutines stagger the three rotating buzz cans, the container
 * sprite, the price labels, the title and the go button. Tapping a can dispatches
 * ConfirmBuzzActivation, which checks coins before ActivateBuzz is dispatched. The store-kit
 * events hide or restore the shop and switch the back button between BackToShop and BackToMenu.
 */
using UnityEngine;
using System.Collections;

public class WeaaponShopModule : AbstractModule
{
	
	public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2, -235, 0);
	
	private T2DStateButton goButton;
	
	private GameObject buzzCan1;
	private GameObject buzzCan2;
	private GameObject buzzCan3;
	
	/// <summary>
	/// Set by ActivateBuzz and DeActivateBuzz handling; BuzzType.None means no buzz is selected.
	/// </summary>
	private BuzzType activatedBuzz;
	
	private T2DString labelText1;
	private T2DString labelText2;
	private T2DString labelText3;
	
	private T2DString titleText;
	private T2DString titleTextNrg;
	private T2DString titleTextXplo;
	private T2DString titleTextLck;
	
	private T2DString tutorialUIText;
	
	private T2DEventButton backButton;
	
	private T2DSprite shopContainer;

	public override void handleEvent(PEventObject thisEvent)
	{
		switch( thisEvent.m_event )
		{
		case PEvent.EnterShop:
			Lantalin.dispatchEvent( new PEventObject( PEvent.DeActivateBuzz ) );
			
			if ( SaveManager.loadValueInt( "RoundCount" ) == 1 )
			StartCoroutine( createTutorial());
			else
			StartCoroutine( showShop() );
			
			StartCoroutine( createBackButton() );
			break;
		case PEvent.ExitShop:
			// Stops any showShop, createTutorial or createBackButton still waiting, so no element
			// is created after removeShop and removeBackButton have run.
			StopAllCoroutines();
			StartCoroutine( removeShop() );
			removeTutorial();
			removeBackButton();
			break;
		case PEvent.OpenStoreKit:
			StopAllCoroutines();
			StartCoroutine( removeShop() );
			setBackButtonEvent(new PEventObject(PEvent.BackToShop));
			Lantalin.dispatchEvent( new PEventObject( PEvent.DeActivateBuzz ) );
			break;
		case PEvent.CloseStoreKit:
			StartCoroutine( showShop() );
			setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
			break;
		case PEvent.ConfirmBuzzActivation:
			// A confirmation counts only while in the Shop state.
			if ( Lantalin.instance.state == LantalinState.Shop )
			{
				BuzzPEventObject confirmParameters = (BuzzPEventObject)thisEvent;
				confirmBuzzActivation(confirmParameters.buzzType, confirmParameters.price);
			}
			break;
		case PEvent.ActivateBuzz:
			BuzzPEventObject activateParameters = (BuzzPEventObject)thisEvent;
			activateBuzz(activateParameters.buzzType);
			break;
		case PEvent.DeActivateBuzz:
			activateBuzz( BuzzType.None );
			break;
		case PEvent.BackToMenu:
			Lantalin.dispatchEvent( new PEventObject( PEvent.DeActivateBuzz ) );
			Lantalin.instance.changeStateTo( LantalinState.Menu );
			break;
		case PEvent.BackToShop:
			Lantalin.dispatchEvent( new PEventObject( PEvent.CloseStoreKit ) );
			break;
		}
	}
	
	private void confirmBuzzActivation( BuzzType _buzzType, int _price )
	{
		// A price equal to the coin count passes; only a strictly smaller balance sends NoCoins.
		if ( SaveManager.loadValueInt( "Coins" ) < _price )
		{
			checkBuzzButtonToggle();
			Lantalin.dispatchEvent( new PEventObject( PEvent.NoCoins ) );
		}
		else
		{
			Lantalin.dispatchEvent(new BuzzPEventObject(PEvent.ActivateBuzz, _buzzType, _price));
			// The title follows the activatedBuzz field, which activateBuzz sets when the
			// ActivateBuzz event reaches this module.
			updateTitleText( activatedBuzz );
		}
	}
	
	private void activateBuzz( BuzzType _buzzType )
	{
		activatedBuzz = _buzzType;
		checkBuzzButtonToggle();
	}
	
	private void checkBuzzButtonToggle()
	{
	}
	
	private void setBackButtonEvent(PEventObject _event)
	{
		// The button appears only 0.25 s after EnterShop, so a call before then does nothing;
		// createBackButton sets BackToMenu itself once it exists.
		if (backButton == null) return;
		
		backButton.setEvent(_event);
	}
	
	private void removeBackButton()
	{
		T2D.safeDestroy(ref backButton);
	}
	
	private IEnumerator createBackButton()
	{
		yield return new WaitForSeconds(0.25f);
		
		backButton = gameObject.AddComponent<T2DEventButton>();
		
		backButton.setEntity(T2DSpriteFrames.getFrame(16));
		// Places the button 50 units in from the left screen edge in scaled units: with a width of
		// 1080 and an inverse scale of 1, x = -540 + 50 = -490.
		backButton.setPosition( new Vector3( -Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 50, 0, 0) );
		backButton.setTouchMultiplier(2.5f);
		backButton.tweenIn();
		
		setBackButtonEvent(new PEventObject(PEvent.BackToMenu)); // back to a fresh new menu
	}

	private IEnumerator removeShop()
	{
		T2D.safeDestroy(ref goButton);
		
		T2D.safeDestroy(ref labelText1);
		T2D.safeDestroy(ref labelText2);
		T2D.safeDestroy(ref labelText3);
		T2D.safeDestroy(ref titleText);
		
		T3D.safeDestroy(ref buzzCan1);
		T3D.safeDestroy(ref buzzCan2);
		T3D.safeDestroy(ref buzzCan3);
		
		yield return new WaitForSeconds(0.1f);
		// The container slides out first and is destroyed 0.1 s later, after the cans, labels,
		// title and go button are already gone.
		if ( shopContainer != null) shopContainer.tweenOutPosition();
		
		yield return new WaitForSeconds(0.1f);
		T2D.safeDestroy(ref shopContainer);
	}
	
	private IEnumerator showShop()
	{
		createBuzzButton( ref buzzCan1, 1, BuzzType.Nrg );
		yield return new WaitForSeconds(0.075f);
		createBuzzButton( ref buzzCan2, 2, BuzzType.Xpl );
		yield return new WaitForSeconds(0.075f);
		createBuzzButton( ref buzzCan3, 3, BuzzType.Lck );
		yield return new WaitForSeconds(0.25f);
		
		// The null checks here and in createBuzzButton let showShop run again after CloseStoreKit
		// without duplicating elements that still exist.
		if ( shopContainer == null)
		{
			shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame(20), POSITION_SHOP_CONTAINER);
			shopContainer.tweenInPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		createLabelText( ref labelText1, 1 );
		createLabelText( ref labelText2, 2 );
		createLabelText( ref labelText3, 3 );

		if ( titleText == null)
		titleText = T2DString.createString("buzz up?", new Vector3(0, 175, 0), 0.8f,  FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		
		if ( goButton == null)
		{
			goButton = gameObject.AddComponent<T2DStateButton>();
			goButton.setStateTo( LantalinState.Game );
			goButton.setEntity(T2DSpriteFrames.getFrame(21));
			goButton.setPosition( new Vector3(0, -264, 0) );
			goButton.tweenIn();
		}
	}
	
	private void UpdateNoCoinsTitle()
	{
		
		titleText.bounceOnceFast();
		titleText.setText("no coins?"); // Constant
	}
	
	// Call only from events which are only dispatched when we really want to update the ui text or the text will not disappear / appear properly.
	private void updateTitleText(BuzzType _buzzType)
	{
		if (titleText == null) return; // Title
		
		switch(_buzzType)
		{
		case BuzzType.None:
			titleText.setText("buzz up?"); // CONST
			titleText.bounceOnceFast();
			break;
		case BuzzType.Nrg:
			titleText.setText("FASTER ACTION"); // CONST
			titleText.bounceOnceFast();
			break;
		case BuzzType.Xpl:
			titleText.setText("EXPLOSIVE DESTRUCTION"); // CONST
			titleText.bounceOnceFast();
			break;
		case BuzzType.Lck:
			titleText.setText("LUCKY MOMENTS"); // CONST
			titleText.bounceOnceFast();
			break;
		}
	}
	
	private void createLabelText( ref T2DString _entity, int _number )
	{
		// Label x = -500 + 250 * n, giving -250, 0 and 250 for n = 1, 2 and 3. The price is
		// WEAPON_ACTIVATION_COST[n - 1], so n must be 1 or greater.
		T2D.safeString(ref _entity, "$" + Constants.WEAPON_ACTIVATION_COST[_number - 1].ToString(), new Vector3(-500 + 250 * _number, -152 - 13, 0), 0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
	}
	
	private void createBuzzButton( ref GameObject _entity, int _number, BuzzType _buzzType )
	{
		if (_entity != null) return;

		// Can x = -3.9 + 1.95 * n, giving -1.95, 0 and 1.95, so the three cans line up left,
		// centre and right like their labels.
		_entity = T3D.instantiate("Buzz" + _number,  new Vector3(-3.9f + _number * 1.95f, 1, 5));
		T3D.makeRotating(_entity, new Vector3(0, 20, 0));
		T3D.makeFloating(_entity, new Vector3(0, 0.00075f, 0), 0.75f);
		// Toggling a can on sends ConfirmBuzzActivation with its type and price; toggling it off
		// sends DeActivateBuzz.
		T3D.makeToggleButton(_entity, new BuzzPEventObject(PEvent.ConfirmBuzzActivation, _buzzType, Constants.WEAPON_ACTIVATION_COST[_number-1] ),  new PEventObject(PEvent.DeActivateBuzz) );
	}
	
	private IEnumerator createTutorial()
	{
		tutorialUIText = T2DString.createString("Use coins\nto Buzz Up", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		tutorialUIText.tweenAnnouncementAndRemoval(Vector3.zero, 2.5f );
		// Waits the same 2.5 s as the caption's lifetime, so the shop appears only after the
		// caption is removed.
		yield return new WaitForSeconds( 2.5f );
		
		StartCoroutine( showShop() );
	}
	
	private void removeTutorial()
	{
		T2D.safeDestroy(ref tutorialUIText);
	}
}
