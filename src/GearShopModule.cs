/*
 * Runs the gear shop screen, driven entirely by events arriving in handleEvent. It builds and
 * tears down three tabs of items (weapons, upgrades and hats) and tracks which tab is active. Each
 * item press goes through a coin check and a native confirmation dialog before the item is bought.
 * EnterShop and CloseStoreKit start showShop, which builds the tab buttons and enters the Weapons
 * tab; ExitShop and OpenStoreKit tear everything down through removeShop. One pending purchase per
 * kind is held, and dialogTarget tells confirmationPositive which one to finish. The chosen weapon
 * and hat persist through SaveManager keys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GearShopModule : AbstractModule
{
	public const float PRICE_TAG_FONT_SIZE = 0.27f;
	
	/// <summary>
	/// One value per tab; NotSet means no tab is active, makes exitState and enterState do nothing,
	/// and is what dialogTarget holds when no confirmation is pending.
	/// </summary>
	public enum ShopState
	{
		Weapons,
		Accessories,
		Upgrades,
		NotSet
	}

	private const int LOW_COINS_REMINDER_LIMIT = 500;
	private const string CONFIRMATION_TITLE = "Are you sure?";
	/// <summary>
	/// Filled with string.Format, so {0} becomes the hat's price, e.g. a price of 200 gives "Buy
	/// for 200?".
	/// </summary>
	private const string CONFIRMATION_TITLE_WITH_PRICE = "Buy for {0}?";
	private const string CONFIRMATION_TITLE_UPGRADES_WITH_PRICE = "Upgrade for {0}?";
	/// <summary>
	/// Unlike the other templates, this one is filled with string.Replace on the literal {0} and
	/// {1} tokens, not string.Format.
	/// </summary>
	private const string CONFIRMATION_MESSAGE_NAME_PRICE = "Do you want to buy the {0} for {1} Coins?";
	/// <summary>
	/// {0:0.00} prints the added seconds with two decimals, so 0.25 shows as 0.25 and 1 as 1.00.
	/// </summary>
	private const string CONFIRMATION_MESSAGE_UPGRADES_INCREASE_AND_NAME = "Upgrading adds {0:0.00} seconds to {1}.";
	private const string CONFIRMATION_MESSAGE_HATS_NAME = "{0} (visual effect only)";
	private const string CONFIRMATION_POSITIVE = "BUY";
	private const string CONFIRMATION_NEGATIVE = "Cancel";
	public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2f, -235f, 0f);
	/// <summary>
	/// Set in Awake to the camera aspect divided by 1.6, so a 16:10 screen gives 1 and a 16:9
	/// screen (aspect about 1.78) gives about 1.11. Every item margin and scale in the create
	/// methods is multiplied by it.
	/// </summary>
	public static float relativeScaleFactorTM;

	/// <summary>
	/// Prefab names, spawned left to right in array order, so an entry's index is its slot in the
	/// row.
	/// </summary>
	private static readonly string[] weaponNames = { "UiInflatableBat", "UiBat", "UiGolfClub", "UiFireAxe", "UiKatana", "UiHammer", "UiLightBlade", "UiChainSaw", "UiBastardSword", "UiHammerLarge", "UiMiniGun" };
	private static readonly string[] upgradeNames = { "UiSuperSize", "UiDisco", "UiCoffee", "UiFreeze", "UiWaterCooler" };
	private static readonly string[] accessorNames = { "UiFootball", "UiViking", "UiPirate", "UiTopHat", "UiSamurai", "UiSanta" };

	private T2DStateButton goButton;
	private T2DString titleText;
	private T2DString tutorialUIText;
	private T2DEventButton backButton;

	private ShopState currentState;
	private List<GearShopWeapon> weaponObjects;
	private List<GearShopUpgrade> upgradeObjects;
	private List<GearShopAccessory> accessoryObjects;
	private List<GearShopSelectButton> tabButtons;
	private GearShopSelectButton weapons;
	private GearShopSelectButton upgrades;
	private GearShopSelectButton accessories;

	/// <summary>
	/// Which kind of pending purchase the open dialog belongs to; confirmationPositive switches on
	/// it, and it is reset to NotSet after a confirm or cancel.
	/// </summary>
	private ShopState dialogTarget = ShopState.NotSet;
	private NativeDialog ongoingConfirmationDialog;
	/// <summary>
	/// A non-null value blocks a second dialog for that kind until the current one is confirmed or
	/// cancelled.
	/// </summary>
	private GearShopWeapon unconfirmedPurchaseWeapon;
	private GearShopAccessory unconfirmedPurchaseAccessory;
	private GearShopUpgrade unconfirmedPurchaseUpgrade;

	public override void Awake()
	{
		// Must be computed before any create method runs, since they all read it.
		relativeScaleFactorTM = Camera.main.aspect/1.6f;

		// Only the weapon list is created here; the upgrade, hat and tab lists are created on
		// demand by their create methods.
		weaponObjects = new List<GearShopWeapon>();
		
		SaveManager.saveValue( "InlatableBat", 2 );
		
		base.Awake();
		// Starting at NotSet makes the exitState inside the first changeState do nothing.
		currentState = ShopState.NotSet;
	}
	
	
	public override void handleEvent( PEventObject _thisEvent )
	{
		switch ( _thisEvent.m_event )
		{
		case PEvent.EnterShop:
			
			// On the first round the tutorial banner is shown first, and createTutorial starts
			// showShop itself after 2.5 seconds, so both paths end in showShop.
			if ( SaveManager.loadValueInt( "RoundCount" ) == 1 )
			{
				StartCoroutine( createTutorial() );
			}
			else
			{
				StartCoroutine( showShop() );
			}

			StartCoroutine( createBackButton() );
			break;
		case PEvent.ExitShop:
			
			// Order matters: pending resetTitle invokes are cancelled and the active tab is torn
			// down before StopAllCoroutines, which also stops a showShop or createBackButton still
			// waiting on its delay.
			AndroidBackButton.onPressCallback = null;

			CancelInvoke();
			changeState( ShopState.NotSet );
			StopAllCoroutines();
			
			// Started after StopAllCoroutines so it is not stopped itself; its cleanup runs before
			// its first yield.
			StartCoroutine( removeShop() );
			removeTutorial();
			removeBackButton();
			
			break;
		case PEvent.EnterGame:

			// Writes 2 under the key named by the saved weapon name, the same value Awake writes
			// under its fixed key.
			SaveManager.saveValue( SaveManager.loadValueString( "WeaponName", false ), 2 );

			break;
		case PEvent.OpenStoreKit:
			
			CancelInvoke();
			
			MessagePEventObject openKitEvent = (MessagePEventObject)_thisEvent;
			
			// Only a store opened from the shop tears it down, and the Android back button then
			// closes the store instead of going to the menu. currentState keeps its old value;
			// when CloseStoreKit rebuilds, createMenuButtons runs before changeState, so exitState
			// finds fresh tab buttons.
			if ( openKitEvent.m_message == "shop" )
			{
				StopAllCoroutines();
				
				StartCoroutine( removeShop() );

				AndroidBackButton.onPressCallback = onBackButtonStore;

				removeBackButton();
			}
			
			break;
		case PEvent.CloseStoreKit:
			
			MessagePEventObject closeKitEvent = (MessagePEventObject)_thisEvent;
			
			if ( closeKitEvent.m_message == "shop" )
			{
				StartCoroutine( showShop() );
				
				AndroidBackButton.onPressCallback = onBackButton;
				StartCoroutine( createBackButton() );
			}

			break;

		case PEvent.BackToMenu:
			Lantalin.instance.changeStateTo( LantalinState.Menu );

			break;

		case PEvent.WeaponSelectButtonPressed:

			WeaponPEventObject WeaponButtonEvent = ( WeaponPEventObject ) _thisEvent;
			
			onButtonPressed( WeaponButtonEvent.m_weapon );
			break;

		case PEvent.UpgradeButtonPressed:

			// m_int is the index given by setButtonIndex in createUpgradeButtons.
			IntPEventObject UpgradeButtonEvent = ( IntPEventObject ) _thisEvent;
			
			onUpgradePressed( UpgradeButtonEvent.m_int );
			break;

		case PEvent.BuyAcessoryPressed:
			
			// The message carries the hat's itemName, which getItem resolves.
			MessagePEventObject acessoryEvent = (MessagePEventObject)_thisEvent;
			onAccessoryPressed( acessoryEvent.m_message );
			break;

		case PEvent.ShopStateChanged:
			ShopStatePEventObject shopState = (ShopStatePEventObject)_thisEvent;
			// Pressing the tab that is already active does nothing, so its items are not rebuilt.
			if ( shopState.shopState != currentState )
			{
				changeState( shopState.shopState );
			}	
			break;
		}
	}

	private void onBackButton()
	{
		Lantalin.dispatchEvent( new PEventObject( PEvent.BackToMenu ) );
	}

	private void onBackButtonStore()
	{
		Lantalin.dispatchEvent( new MessagePEventObject( PEvent.CloseStoreKit, "shop" ) );
	}

	/// <summary>
	/// Always tears down the current tab before building the new one; changing to NotSet only tears
	/// down.
	/// </summary>
	private void changeState( ShopState _state )
	{
		exitState( currentState );
		enterState( _state );
	}

	private void exitState( ShopState _state )
	{
		switch ( _state )
		{
			case ShopState.Weapons:
				removeRows();
				if ( weapons != null )
				{
					weapons.DeSelect();
				}
				break;
			case ShopState.Upgrades:
				// Unlike the weapons case, upgrades and accessories are not null-checked, so leaving
				// these tabs after removeTabs has run would throw.
				upgrades.DeSelect();
				removeUpgradeButtons();
				break;
			case ShopState.Accessories:
				removeAccessoryButtons();
				accessories.DeSelect();
				break;
			default:
				break;
		}
	}

	private void enterState( ShopState _state )
	{
		// currentState is set before setTitle so a later resetTitle shows this tab's title again.
		currentState = _state;
		setTitle( _state );

		switch ( _state )
		{
			case ShopState.Weapons:
				// Weapons and Upgrades select the tab before spawning items, and Accessories
				// spawns first. createWeaponButtons also restores the saved weapon selection.
				weapons.Select();
				createWeaponButtons();
				break;
			case ShopState.Upgrades:
				upgrades.Select();
				createUpgradeButtons();
				break;
			case ShopState.Accessories:
				createAccessoryButtons();
				accessories.Select();
				break;
			default:
				break;
		}
	}

	
	private void setTitle( ShopState _state )
	{
		// Cancels any pending resetTitle so the new title is not replaced two seconds later;
		// NotSet leaves the current title as it is.
		CancelInvoke();
		
		if ( _state == ShopState.Accessories )
		{
			updateTitleForTab( "HATS" );
		}
		else if ( _state == ShopState.Weapons )
		{
			updateTitleForTab( "WEAPONS" );
		}
		else if ( _state == ShopState.Upgrades )
		{
			updateTitleForTab( "UPGRADES" );
		}
	}

	private void resetTitle()
	{
		// Invoked by name from setTitleAndreset two seconds after an item name is shown.
		setTitle( currentState );
	}

	private void removeBackButton()
	{
		T2D.safeDestroy( ref backButton );
	}

	private void removeRows()
	{
		// Each remove method accepts a null list and null entries, destroys each item's
		// GameObject, then clears the list so the same list can be refilled.
		if ( weaponObjects == null )
			return;

		for ( int ii = 0; ii < weaponObjects.Count; ii++ )
		{
			if ( weaponObjects[ii] != null )
			{
				GameObject.Destroy( weaponObjects[ii].gameObject );
			}
		}

		weaponObjects.Clear();
	}

	private void removeAccessoryButtons()
	{
		if ( accessoryObjects == null )
			return;

		for (int ii = 0; ii<accessoryObjects.Count; ii++ )
		{
			if ( accessoryObjects[ii ] != null )
			{
				GameObject.Destroy( accessoryObjects[ii].gameObject );
			}
		}

		accessoryObjects.Clear();
	}
	
	private void removeUpgradeButtons()
	{
		if ( upgradeObjects == null )
			return;
		
		for ( int ii = 0; ii < upgradeObjects.Count; ii++ )
		{
			if ( upgradeObjects[ii] != null )
			{
				GameObject.Destroy( upgradeObjects[ii].gameObject );
			}
		}
		
		upgradeObjects.Clear();
	}

	private void removeTabs()
	{
		// The field references are dropped before the list check, so they become null even when no
		// tabs were ever built.
		accessories = null;
		weapons = null;
		upgrades = null;
		
		if ( tabButtons == null )
			return;

		for (int ii = 0; ii < tabButtons.Count; ii++) 
		{
			if ( tabButtons[ii] != null )
			{
				GameObject.Destroy( tabButtons[ii].gameObject );
			}
		}

		tabButtons.Clear();
	}
	
	private void updateTitleForTab( string _title )
	{
		// The old label is destroyed first so only one title exists; the new one is placed at y
		// 260 and animated in.
		T2D.safeDestroy( ref titleText );

		titleText = T2DString.createString<T2DString>( _title, new Vector3( 0,  260f, 0 ), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver );
		titleText.tweenIn();
	}

	private IEnumerator createBackButton()
	{
		// Waits 0.25 s; if the shop is left first, ExitShop's StopAllCoroutines cancels it.
		yield return new WaitForSeconds( 0.25f );

		backButton = gameObject.AddComponent<T2DEventButton>();
		backButton.setEntity(T2DSpriteFrames.getFrame(16));
		backButton.setEvent(new PEventObject(PEvent.BackToMenu));
		// Half the screen width times the inverse scale factor is the left edge in 2D units; the
		// button sits 55 units in from it.
		backButton.setPosition(new Vector3(-Screen.width*0.5f*Lantalin.screenInverseScaleFactor + 55f, 0, 0));
		backButton.setScale(Vector3.one*1.4f);
		backButton.setTouchMultiplier(2f);
		backButton.tweenIn();

		// While an ad exists, the back action is handed to the ad service to store instead of
		// being put on the Android back button.
		if ( !AdServiceAppingtonTest.adExists )
		{
			AndroidBackButton.onPressCallback = onBackButton;
		}
		else
		{
			AdServiceAppingtonTest.temporarilyStoredBackAction = onBackButton;
		}
	}

	private IEnumerator removeShop()
	{
		// Detaching the dialog handlers first means a late answer no longer reaches
		// confirmationPositive.
		clearOngoingConfirmationDialog();
		
		removeRows();
		removeTabs();
		removeUpgradeButtons();
		removeAccessoryButtons();

		T2D.safeDestroy( ref goButton );
		
		T2D.safeDestroy( ref titleText );
		yield return new WaitForSeconds( 0.1f );
	}

	private IEnumerator showShop()
	{
		// Waits 0.4 s before building; an ExitShop or OpenStoreKit during this or the later wait
		// stops it through StopAllCoroutines.
		yield return new WaitForSeconds( 0.4f );

		// Tab buttons must exist before changeState, because enterState calls Select on them.
		createMenuButtons();

		changeState( ShopState.Weapons );

		yield return new WaitForSeconds( 0.1f );
		
		// enterState has normally set the WEAPONS title already, so this UPGRADE? label only
		// appears if no title exists.
		if ( titleText == null )
		{
			titleText = T2DString.createString<T2DString>( "UPGRADE?", new Vector3(0, 300f, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver );
		}
		
		// Created once per visit and destroyed by removeShop. It sits 55 units in from the right
		// edge, mirroring the back button, and moves the game to level selection.
		if ( goButton == null )
		{
			goButton = gameObject.AddComponent<T2DStateButton>();
			goButton.setStateTo( LantalinState.LevelSelection );
			goButton.setEntity(T2DSpriteFrames.getFrame(21));
			goButton.setScale(Vector3.one*1.4f);
			goButton.setPosition(new Vector3(Screen.width*0.5f*Lantalin.screenInverseScaleFactor - 55f, 0, 0));
			goButton.tweenIn();
		}
	}

	/// <summary>
	/// Searches by myIndex, not list position, and returns null when no weapon matches.
	/// </summary>
	private GearShopWeapon getByIndex( int index )
	{
		foreach ( GearShopWeapon row in weaponObjects )
		{
			if ( row.myIndex == index )
			{
				return row;
			}
		}

		return null;
	}

	private void createWeaponButtons()
	{
		const float MARGIN_WEAPON = 0.205f;
		const float BUY_BUTTON_MARGIN = 0.09f;
		const float BUTTON_SCALE = 0.86f;

		// With a factor of 1, WEAPON_MARGIN is 0.205 and the 11 weapons run from -(10/2)*0.205 -
		// 0.09 = -1.115 to 0.935. The row is centred, then shifted left by BUY_MARGIN.
		float WEAPON_MARGIN = MARGIN_WEAPON * relativeScaleFactorTM;
		float BUY_MARGIN = BUY_BUTTON_MARGIN * relativeScaleFactorTM;

		Vector3 origin = new Vector3(-(weaponNames.Length - 1) / 2f * WEAPON_MARGIN - BUY_MARGIN, 0.9f, 5f);
		
		for ( int ii = 0; ii < weaponNames.Length; ii++ )
		{
			GearShopWeapon weaponObj = T3D.instantiateRaw(weaponNames[ii], origin).GetComponent<GearShopWeapon>();
			weaponObj.setScale( weaponObj.transform.localScale * relativeScaleFactorTM * BUTTON_SCALE ); 
			
			weaponObjects.Add( weaponObj );

			// The first weapon is saved as owned under its itemName every time the row is built.
			if ( ii == 0 )
			{
				SaveManager.saveValue( weaponObjects[ii].itemName, true );
			}

			origin.x += WEAPON_MARGIN;
		}

		// Restores the weapon saved in WeaponLevels. selectWeapon calls Select on the result
		// directly, so the saved index must match some weapon's myIndex.
		GearShopWeapon lastWeapon = getByIndex( SaveManager.loadValueInt( "WeaponLevels" ) );
		selectWeapon( lastWeapon );
	}

	private void createUpgradeButtons()
	{
		const float MARGIN_UPGRADES = 0.45f;
		
		float UPGRADE_MARGIN = MARGIN_UPGRADES * relativeScaleFactorTM;
		
		if ( upgradeObjects == null )
		{
			upgradeObjects = new List<GearShopUpgrade>();
		}

		// With a factor of 1, the five upgrades are 0.45 apart, from -(4/2)*0.45 = -0.9 to 0.9,
		// centred.
		Vector3 origin = new Vector3( -(upgradeNames.Length - 1) / 2f * UPGRADE_MARGIN , 1.1f, 5f );
		
		for ( int ii = 0; ii < upgradeNames.Length; ii++ )
		{
			GearShopUpgrade upgradeObj = T3D.instantiateRaw( upgradeNames[ii], origin ).GetComponent<GearShopUpgrade>();
			// Scale is written straight to the transform, unlike weapons and hats, which go
			// through setScale and an extra button scale.
			upgradeObj.transform.localScale = upgradeObj.transform.localScale*relativeScaleFactorTM;
			upgradeObjects.Add( upgradeObj );

			// The index set here is the one sent back in UpgradeButtonPressed and used to index
			// upgradeObjects.
			upgradeObj.setButtonIndex( ii );
			
			origin.x += UPGRADE_MARGIN;
		}
	}

	private void createAccessoryButtons()
	{
		const float MARGIN_ACC = 0.35f;
		const float BUY_BUTTON_MARGIN = 0.02f;
		const float BUTTON_SCALE = 0.9f;
		
		float ACCESSORY_MARGIN = MARGIN_ACC * relativeScaleFactorTM;
		float BUY_MARGIN = BUY_BUTTON_MARGIN * relativeScaleFactorTM;

		if ( accessoryObjects == null )
		{
			accessoryObjects = new List<GearShopAccessory>();
		}

		// With a factor of 1, the six hats are 0.35 apart, starting at -(5/2)*0.35 - 0.02 =
		// -0.895.
		Vector3 origin = new Vector3( -(accessorNames.Length - 1) / 2f * ACCESSORY_MARGIN - BUY_MARGIN, 1f, 5f );


		// A hat whose itemName equals the saved AcessoryName is selected as it is spawned.
		string lastSelectedAccessory = SaveManager.loadValueString( "AcessoryName", false );
		
		for ( int ii = 0 ; ii < accessorNames.Length; ii++ )
		{
			GearShopAccessory acessoryObj = T3D.instantiateRaw( accessorNames[ii], origin ).GetComponent<GearShopAccessory>();
			acessoryObj.setScale( acessoryObj.transform.localScale * relativeScaleFactorTM * BUTTON_SCALE ); 

			if ( lastSelectedAccessory != null && lastSelectedAccessory == acessoryObj.itemName )
			{
				acessoryObj.Select();
			}
			
			accessoryObjects.Add( acessoryObj );
			
			acessoryObj.myIndex = ii;
			
			origin.x += ACCESSORY_MARGIN;
		}
	}

	private void createMenuButtons()
	{
		const float MENU_BUTTON_MARGIN = 0.62f;
		float MENU_MARGIN = MENU_BUTTON_MARGIN * relativeScaleFactorTM;

		if ( tabButtons == null )
		{
			tabButtons = new List<GearShopSelectButton>();
		}

		// The three tabs sit at -MENU_MARGIN, 0 and +MENU_MARGIN, e.g. x = -0.62, 0 and 0.62 with
		// a factor of 1.
		Vector3 origin = new Vector3( - MENU_MARGIN, 0.4f, 5f );

		// Weapons gets no DeSelect because the changeState(Weapons) that follows in showShop calls
		// Select on it; the other two call DeSelect to get their pressable button.
		weapons = T3D.instantiate("tabButton", origin).GetComponent<GearShopSelectButton>();
		weapons.setData( ShopState.Weapons, "WEAPONS" );
		tabButtons.Add( weapons );

		origin.x += MENU_MARGIN;

		upgrades = T3D.instantiate("tabButton", origin).GetComponent<GearShopSelectButton>();
		upgrades.setData( ShopState.Upgrades, "UPGRADES" );
		upgrades.DeSelect();
		tabButtons.Add( upgrades );

		origin.x += MENU_MARGIN;

		accessories = T3D.instantiate("tabButton", origin).GetComponent<GearShopSelectButton>();
		accessories.setData( ShopState.Accessories, "HATS" );
		accessories.DeSelect();

		tabButtons.Add( accessories );
	}

	private void onAccessoryPressed( string _accessoryName )
	{
		// An owned hat toggles its selection and flashes its name. An unowned one opens a dialog
		// only if no hat purchase is pending and the balance covers prize; otherwise NoCoins is
		// sent.
		GearShopAccessory accessory = getItem( _accessoryName );

		if ( accessory.isBought() )
		{
			selectAccessory( _accessoryName );
			setTitleAndreset( accessory.playerPresentableName );
		}
		else
		{
			if ( unconfirmedPurchaseAccessory == null )
			{
				if ( CoinModule.checkBalance( accessory.prize ) )
				{
					unconfirmedPurchaseAccessory = accessory;
					confirmPurchase( unconfirmedPurchaseAccessory );

				}
				else
				{
					Lantalin.dispatchEvent( new PEventObject( PEvent.NoCoins ) );
				}
			}	
		}
	}

	private GearShopAccessory getItem( string _itemName )
	{
		// Matches on itemName, first match wins, and returns null when no hat matches.
		for ( int ii = 0; ii < accessoryObjects.Count; ii ++ )
		{
			if ( accessoryObjects[ii].itemName == _itemName )
			{
				return accessoryObjects[ii];
			}
		}

		return null;
	}

	private void onUpgradePressed( int _index )
	{
		// The index comes from the event, so it must lie within the list built by
		// createUpgradeButtons.
		GearShopUpgrade upgrade = upgradeObjects[_index];
		
		// Unlike weapons and hats, the balance is checked before the pending check, so NoCoins can
		// be sent while a dialog is open.
		if ( !CoinModule.checkBalance( upgrade.getNextLevelPrice() ) )
		{
			Lantalin.dispatchEvent( new PEventObject( PEvent.NoCoins ) );
			return;
		}

		if ( unconfirmedPurchaseUpgrade == null )
		{
			unconfirmedPurchaseUpgrade = upgrade;
			confirmPurchase( unconfirmedPurchaseUpgrade );
		}
	}

	
	private void onButtonPressed( GearShopWeapon _weapon )
	{
		// An owned weapon still needs its activation price in the balance to be selected;
		// selectWeapon sends that price with ActivateWeapon.
		if ( _weapon.isBought() )
		{
			if ( CoinModule.checkBalance( _weapon.getActivationPrize() ) )
			{
				selectWeapon( _weapon );
				setTitleAndreset( _weapon.playerPresentableName );
			}
			else
			{
				Lantalin.dispatchEvent( new PEventObject( PEvent.NoCoins ) );
			}
		}
		else
		{
			if ( unconfirmedPurchaseWeapon == null )
			{
				if ( CoinModule.checkBalance( _weapon.prize ) )
				{
					unconfirmedPurchaseWeapon = _weapon;
					confirmPurchase( unconfirmedPurchaseWeapon );
					
				}
				else
				{
					Lantalin.dispatchEvent( new PEventObject( PEvent.NoCoins ) );
				}
			}
		}
	}
	
	private void confirmPurchase( GearShopWeapon _weapon )
	{
		// Callers set unconfirmedPurchaseWeapon just before calling, so the second check only
		// stops a call made with no pending weapon.
		if ( _weapon == null )
		{
			unconfirmedPurchaseWeapon = null;
			return;
		}
		
		if ( unconfirmedPurchaseWeapon == null )
		{
			return;
		}
		
		string title = CONFIRMATION_TITLE;

		// E.g. a weapon named Bat with prize 300 gives "Do you want to buy the Bat for 300
		// Coins?".
		string message = CONFIRMATION_MESSAGE_NAME_PRICE
			.Replace( "{0}", _weapon.playerPresentableName )
			.Replace( "{1}", _weapon.prize.ToString() );

		dialogTarget = ShopState.Weapons;
		
		// Each dialog is subscribed to fresh; clearOngoingConfirmationDialog detaches the handlers
		// when an answer arrives or the shop closes.
		ongoingConfirmationDialog = new NativeDialog( CONFIRMATION_POSITIVE, CONFIRMATION_NEGATIVE );
		ongoingConfirmationDialog.positiveEvent += confirmationPositive;
		ongoingConfirmationDialog.negativeEvent += confirmationNegative;
		ongoingConfirmationDialog.show( title, message );
	}

	private void confirmPurchase( GearShopUpgrade _item )
	{
		if ( _item == null )
		{
			unconfirmedPurchaseUpgrade = null;
			return;
		}
		
		if ( unconfirmedPurchaseUpgrade == null )
		{
			return;
		}

		float increase = 0f;
		// UiWaterCooler adds 0.25 s per level and every other upgrade adds 1 s. This value is used
		// only in the message text.
		if ( _item.itemName == "UiWaterCooler" )
		{
			increase = 0.25f;
		}
		else
		{
			increase = 1f;
		}

		string title = string.Format( CONFIRMATION_TITLE_UPGRADES_WITH_PRICE, _item.getNextLevelPrice().ToString() );
		string message = string.Format( CONFIRMATION_MESSAGE_UPGRADES_INCREASE_AND_NAME, increase, _item.playerPresentableName );	
		
		dialogTarget = ShopState.Upgrades;
		
		ongoingConfirmationDialog = new NativeDialog( CONFIRMATION_POSITIVE, CONFIRMATION_NEGATIVE );
		ongoingConfirmationDialog.positiveEvent += confirmationPositive;
		ongoingConfirmationDialog.negativeEvent += confirmationNegative;
		ongoingConfirmationDialog.show( title, message );
	}

	
	private void confirmPurchase( GearShopAccessory _item )
	{
		if ( _item == null )
		{
			unconfirmedPurchaseAccessory = null;
			return;
		}

		if ( unconfirmedPurchaseAccessory == null )
		{
			return;
		}

		string title = string.Format( CONFIRMATION_TITLE_WITH_PRICE, _item.getPrize().ToString() );
		string message = string.Format( CONFIRMATION_MESSAGE_HATS_NAME, _item.playerPresentableName );
		
		dialogTarget = ShopState.Accessories;
		
		ongoingConfirmationDialog = new NativeDialog( CONFIRMATION_POSITIVE, CONFIRMATION_NEGATIVE );
		ongoingConfirmationDialog.positiveEvent += confirmationPositive;
		ongoingConfirmationDialog.negativeEvent += confirmationNegative;
		ongoingConfirmationDialog.show( title, message );
	} 

	private void clearOngoingConfirmationDialog()
	{
		// Unsubscribes before dropping the reference so the dialog no longer calls back into this
		// module; with no dialog open it only nulls the field.
		if ( ongoingConfirmationDialog != null )
		{
			ongoingConfirmationDialog.positiveEvent -= confirmationPositive;
			ongoingConfirmationDialog.negativeEvent -= confirmationNegative;
		}
		
		ongoingConfirmationDialog = null;
	}

	private void confirmationPositive()
	{
		// The dialog is detached first, then dialogTarget picks which pending purchase to
		// complete; NotSet does nothing.
		clearOngoingConfirmationDialog();
		
		switch ( dialogTarget )
		{
		case ( ShopState.Weapons ) :
			confirmWeapon();
			break;
		case ( ShopState.Upgrades ) :
			confirmUpgrade();
			break;
		case ( ShopState.Accessories ) :
			confirmAccessory();
			break;
		default:
			break;
		}
	}

	private void confirmationNegative()
	{
		// Cancelling clears all three pending fields, not only the one dialogTarget names.
		clearOngoingConfirmationDialog();
		unconfirmedPurchaseWeapon = null;
		unconfirmedPurchaseUpgrade = null;
		unconfirmedPurchaseAccessory = null;
		dialogTarget = ShopState.NotSet;
	}

	private void setTitleAndreset( string _title )
	{
		updateTitleForTab( _title );
		
		// CancelInvoke after updateTitleForTab drops any earlier reset, so quick repeated presses
		// keep only the latest two-second timer.
		CancelInvoke();
		Invoke( "resetTitle", 2f );
	}

	private void confirmWeapon()
	{
		// Buying comes before selecting so the weapon is owned when selectWeapon activates it. The
		// pending field is still read by setTitleAndreset and is cleared only afterwards.
		buyWeapon( unconfirmedPurchaseWeapon );
		selectWeapon( unconfirmedPurchaseWeapon );

		setTitleAndreset( unconfirmedPurchaseWeapon.playerPresentableName );
		
		unconfirmedPurchaseWeapon = null;
		dialogTarget = ShopState.NotSet;
	}

	private void confirmAccessory()
	{
		// BoughtItem carries the hat's price and is sent before Buy marks the hat owned.
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.BoughtItem, unconfirmedPurchaseAccessory.getPrize() ) );
		
		unconfirmedPurchaseAccessory.Buy();
		selectAccessory( unconfirmedPurchaseAccessory.itemName );
		
		setTitleAndreset( unconfirmedPurchaseAccessory.playerPresentableName );
		
		unconfirmedPurchaseAccessory = null;
		dialogTarget = ShopState.NotSet;
	}

	private void confirmUpgrade()
	{
		// The price is taken before Buy, with the same call the dialog title used.
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.BoughtItem, unconfirmedPurchaseUpgrade.getNextLevelPrice() ) );
		
		unconfirmedPurchaseUpgrade.Buy();
		unconfirmedPurchaseUpgrade = null;
		dialogTarget = ShopState.NotSet;
	}

	private void selectWeapon( GearShopWeapon _weapon )
	{
		// The new weapon is selected before the old one is deselected. The old one is found
		// through the saved WeaponLevels index, which then gets the new index; the weapon's name
		// is saved as well, and ActivateWeapon carries its activation price.
		_weapon.Select();

		if ( _weapon.myIndex != SaveManager.loadValueInt( "WeaponLevels" ) )
		{
			GearShopWeapon lastWeapon = getByIndex( SaveManager.loadValueInt( "WeaponLevels" ) );
			lastWeapon.Deselect();
		}
		
		SaveManager.saveValue( "WeaponLevels", _weapon.myIndex );
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.ActivateWeapon, _weapon.getActivationPrize() ) );
		SaveManager.saveValue( "WeaponName", _weapon.itemName, false );
	}


	private void selectAccessory( string _name )
	{
		// Null or empty names return without sending AcessorySelected. Otherwise: with nothing
		// saved, the hat is selected and saved; a different saved hat is swapped for this one;
		// pressing the saved hat again deselects it.
		if ( _name == null || _name == String.Empty )
		{
			return;
		}
		
		string lastSelectedAccessory = SaveManager.loadValueString( "AcessoryName", false );

		if ( lastSelectedAccessory == null || lastSelectedAccessory == String.Empty )
		{
			GearShopAccessory selected = getItem( _name );

			if ( selected != null )
			{
				selected.Select();
				SaveManager.saveValue( "AcessoryName", _name, false );
			}

		}
		else
		{

			GearShopAccessory selected = getItem( _name );

			if ( _name != lastSelectedAccessory )
			{
				SaveManager.saveValue( "AcessoryName", _name, false );
				selected.Select();
				GearShopAccessory lastSelected = getItem( lastSelectedAccessory );

				if ( lastSelected != null )
				{
					lastSelected.Deselect();
				}
			}
			else
			{
				selected.Deselect();
				// An empty string marks that no hat is selected; the checks above treat it the
				// same as null.
				SaveManager.saveValue( "AcessoryName", String.Empty, false );
			}

		}


		Lantalin.dispatchEvent( new PEventObject( PEvent.AcessorySelected ) );
	}

	private void buyWeapon( GearShopWeapon _weapon )
	{
		// Here Buy comes before BoughtItem, the reverse of the order in confirmAccessory.
		_weapon.Buy();
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.BoughtItem, _weapon.prize ) );
	}

	private void UpdateNoCoinsTitle()
	{
		// Needs titleText to exist, since it is used without a check.
		titleText.bounceOnceFast( 0f );
		titleText.setText( "no coins?" );
	}

	private IEnumerator createTutorial()
	{
		// Shown at screen centre for 2.5 s, the same length as the wait before the shop is built.
		tutorialUIText = T2DString.createString<T2DString>( "USE COINS\nTO UPGRADE", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold );
		tutorialUIText.tweenAnnouncementAndRemoval( Vector3.zero, 2.5f );
		
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(showShop());
	}

	private void removeTutorial()
	{
		// On exit during the tutorial this removes the banner early, and the StopAllCoroutines
		// before it drops the pending showShop.
		T2D.safeDestroy( ref tutorialUIText );
	}
}
