/*
 * Sells coin packs and two permanent upgrades through the Prime31 GoogleIAB plugin, and draws the
 * in-game store widgets. Outside debug builds, Awake subscribes to GoogleIABManager events and
 * initialises billing. The billing-supported callback queries inventory for the five product IDs,
 * and the inventory result fills loadedProducts, which decides whether the store button, the
 * upgrade buttons and real prices appear. handleEvent turns game events into opening or closing
 * the store overlay, purchase requests and teardown. Completed purchases end in
 * onConsumeSuccessful, which grants coins for packs or sets a save flag for upgrades; debug builds
 * call it directly with a fake purchase instead of billing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class StoreKitGoogleModule : AbstractModule {
	
	/// <summary>
	/// Coins per pack, indexed like productIDArray[0..2] in onConsumeSuccessful, e.g. iap002v2
	/// grants 12500.
	/// </summary>
	private readonly int[] COIN_COUNTS = {2000, 12500, 50000};

    const string key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
	
	/// <summary>
	/// Null until the first successful inventory query; release builds show the store and upgrade
	/// buttons only when its count equals productIDArray.Length.
	/// </summary>
	private List<GoogleSkuInfo> loadedProducts;
	
	/// <summary>
	/// Order matters: indexes 0-2 are the coin packs behind platforms 1-3, 3 is the coin doubler
	/// and 4 the coin magnet; a BuyStoreItem value n buys index n-1.
	/// </summary>
	private static string[] productIDArray = { "iap001", "iap002v2", "iap003", "iap004", "iap005" };
	
	private T2DEventButton openStoreKitButton;
	
	/// <summary>
	/// Left edge of openStoreKitBg, computed once in showContainer; updaTeBgSizes lays the other
	/// counter pieces out leftward from it.
	/// </summary>
	private Vector3 scalableBackroundPositionBase;
	private T2DSprite openStoreKitBg;
	private T2DSprite openStoreKitBg2;
	private T2DSprite openStoreKitBg3;
	private T2DString coinSign;
	
	private T2DEventButton coinDoublerButton;
	private T2DString coinDoublerText;
	private T2DSprite coinDoublerBg;
	
	private T2DEventButton coinMagnetButton;
	private T2DSprite coinMagnetIcon;
	private T2DSprite coinmagnetBg;
	
	
	private T2DEventButton closeButton;	
	private GameObject storeKitItem1;
	private GameObject storeKitItem2;
	private GameObject storeKitItem3;
	private T2DSprite shopContainer;
	private T2DString labelText1;
	private T2DString labelText2;
	private T2DString labelText3;
	private T2DString titleText;
	private T2DSprite sale25Stamp;
	private T2DSprite sale50Stamp;
	/// <summary>
	/// "level" or "shop", set on entering either screen and carried in the OpenStoreKit and
	/// CloseStoreKit messages.
	/// </summary>
	private string caller;	
	
	/// <summary>
	/// True while the overlay is open; productListFail uses it to choose between dispatching
	/// CloseStoreKit and tearing down locally.
	/// </summary>
	private bool inStorekit;
	/// <summary>
	/// Set only by the billing-supported callback; EnterMenu re-queries inventory only after that.
	/// </summary>
	private bool serviceInitialized;
		
	/// <summary>
	/// Debug builds bind nothing and never initialise billing, so loadedProducts stays null and
	/// every later check falls through to its debug path.
	/// </summary>
	public override void Awake(){
        base.Awake();
		if ( ! Debug.isDebugBuild ){
	        bindStoreKitEvents();
			GoogleIAB.init(key);	
		}
	}
	
	/// <summary>
	/// Removing a handler that was never added leaves a C# event unchanged, so this also runs in
	/// debug builds without effect.
	/// </summary>
	public override void OnDestroy () {
		unbindStoreKitEvents();
		base.OnDestroy();
	}
	
	/// <summary>
	/// Raised by billingSupportedEvent; the inventory query answers through productListReceived or
	/// productListFail.
	/// </summary>
	private void onBillingInitialized() {
		serviceInitialized = true;
		
		GoogleIAB.queryInventory(productIDArray);
	}
	
	private void onBillinServiceFailed(string _err){
		serviceInitialized = false;
		productListFail(_err);
	}
	
	public override void handleEvent( PEventObject thisEvent ) {
		switch (thisEvent.m_event) {
			case PEvent.RestorePurchases:
				break;
			case PEvent.EnterMenu:
					
				if (serviceInitialized){

					if (loadedProducts == null || loadedProducts.Count > 0){
						if ( ! Debug.isDebugBuild ){
							 GoogleIAB.queryInventory (productIDArray);	
						}
					}
				}
				break;


            // caller must be set before showOpenStoreKitButton, which bakes it into the button's
            // OpenStoreKit message when it creates the button.
            case PEvent.EnterLevelSelection:
                caller = "level";
                showOpenStoreKitButton();
                showCoinDoublerButton();
                showCoinMagnetButton();
                break;
			case PEvent.EnterShop:
				caller = "shop";
				showOpenStoreKitButton();
				showCoinDoublerButton();
				showCoinMagnetButton();
				break;                
            // The overlay is built by a coroutine in timed stages.
            case PEvent.OpenStoreKit:
				inStorekit = true;
				StartCoroutine(showStoreKit());
				break;
			// Upgrade buttons reuse the BuyStoreItem path: 4 and 5 become productIDArray indexes 3
			// and 4.
			case PEvent.BuyCoinDoubler:
					Lantalin.dispatchEvent (new IntPEventObject(PEvent.BuyStoreItem, 4));
				break;
			case PEvent.BuyCoinMagnet:
				Lantalin.dispatchEvent (new IntPEventObject(PEvent.BuyStoreItem, 5));
				break;
			// Stopping coroutines first cancels a showStoreKit still running, so it cannot add
			// widgets after teardown starts.
			case PEvent.CloseStoreKit:
				inStorekit = false;
				StopAllCoroutines();
				StartCoroutine(hideStoreKit());
				break;
			// Leaving either screen removes the overlay and the top-bar widgets alike.
			case PEvent.ExitShop:
			case PEvent.ExitLevelSelection:
				inStorekit = false;
				closeStore();
				break;
			// m_int is 1-based: platform 2 gives routerCount 1 and buys iap002v2. Values below 1
			// are ignored. Release builds buy only once inventory holds enough entries; debug
			// builds with no inventory feed a fake purchase carrying just the product ID to
			// onConsumeSuccessful.
			case PEvent.BuyStoreItem:
				IntPEventObject e1 = (IntPEventObject) thisEvent;
				int routerCount = e1.m_int - 1;
				if (routerCount < 0){
					return;
				}

				if (loadedProducts != null && routerCount < loadedProducts.Count){
					if ( ! Debug.isDebugBuild ){
						GoogleIAB.purchaseProduct (productIDArray[routerCount] );	
					}	
				} else {

					if (Debug.isDebugBuild){
						Dictionary<string,object> product = new Dictionary<string, object>();
						product.Add("productId",productIDArray[routerCount]);
							GooglePurchase purchase = new GooglePurchase(product);
						onConsumeSuccessful(purchase);
					}
				}
				break;
			// Only bought coins resize the counter, since the saved coin count may now have more
			// digits.
			case PEvent.CoinsReceived:
				if (Lantalin.instance.state == LantalinState.Shop || Lantalin.instance.state == LantalinState.LevelSelection){
					CoinPEventObject e = (CoinPEventObject) thisEvent;
					if (e.purchasedCoins){
						updaTeBgSizes();
					}
				}
				break;
			// Stopping the button's coroutines first keeps a new pulse from overlapping one still
			// playing.
			case PEvent.NoCoins:
				if (openStoreKitButton != null ){
					openStoreKitButton.StopAllCoroutines();
					openStoreKitButton.pulseOut(4, 0.25f);
				}
				break;
		}
	}
	/// <summary>
	/// Release builds need the full inventory before showing anything; the counter container is
	/// drawn on each call, the button only when missing.
	/// </summary>
	private void showOpenStoreKitButton(){
		if (loadedProducts == null || loadedProducts.Count != productIDArray.Length){
			if ( ! Debug.isDebugBuild ){
				return;
			}
        }

        showContainer();
        // Offsets are taken from half the screen width scaled by screenInverseScaleFactor and from
        // orthographicSize, keeping the button in the same corner on any resolution.
        Vector3 _position = new Vector3((Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) - 47, Camera.main.orthographicSize - 52 , 0);
		if (this.openStoreKitButton == null){
			openStoreKitButton = this.gameObject.AddComponent<T2DEventButton>();
			openStoreKitButton.setEvent (new MessagePEventObject(PEvent.OpenStoreKit, caller));
			openStoreKitButton.setEntity ( T2DSpriteFrames.getFrame (48) );
			openStoreKitButton.setPosition ( _position );
			openStoreKitButton.setCooldownTime (1.5f);
			openStoreKitButton.tweenIn();
			openStoreKitButton.setTouchMultiplier ( 7.5f , 2);
		}
	}
	

    /// <summary>
    /// Builds the coin counter from three frames only once; pieces 2 and 3 and the "$" sign are
    /// positioned by updaTeBgSizes.
    /// </summary>
    private void showContainer(){
        Vector3 _position = new Vector3((Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) - 60, Camera.main.orthographicSize - 52, 0);
		if (this.openStoreKitBg == null){
            
			openStoreKitBg = T2D.createSprite ( T2DSpriteFrames.getFrame (51), Vector3.zero, 0 );
            Vector3 t1 = _position;
			openStoreKitBg.setPosition (   t1);
            openStoreKitBg.setScale(1.15f);
            
			openStoreKitBg2 = T2D.createSprite ( T2DSpriteFrames.getFrame (50), Vector3.zero, 0 );
            
			openStoreKitBg2.setScale(1.15f);
            
            // Centre minus half width gives the left edge, stored because updaTeBgSizes runs again
            // on later CoinsReceived events.
            t1.x -=   openStoreKitBg.getWidth()/2;
            scalableBackroundPositionBase = t1;
            
            coinSign = T2DString.createString<T2DString>("$", Vector3.zero, 0.8f, FAlign.CENTER , FAlign.BOTTOM,FontColor.Gold); 
            
            
            openStoreKitBg3 = T2D.createSprite ( T2DSpriteFrames.getFrame (52), Vector3.zero, 0 );
            
			
          
            openStoreKitBg3.setScale(1.15f);                                               
            updaTeBgSizes();
		}
	}
	
	/// <summary>
	/// Stretches the middle piece to 35 units per digit of the saved coin count, e.g. 12500 coins
	/// gives 5 digits and width 175. Moving left by half its raw width centres it, a further half
	/// width plus half the cap's width places the cap beside it, and the "$" sits 7 right and 5
	/// down from the cap's centre.
	/// </summary>
	private void updaTeBgSizes(){
		if (openStoreKitBg != null) {
			int count = SaveManager.loadValueInt("Coins");
			
			int numLength = count.ToString().Length;
			
			Vector3 pos = this.scalableBackroundPositionBase;
			
			openStoreKitBg2.setDimensions(35*numLength, 51);
			pos.x -=  openStoreKitBg2.getRawWidth()/2f;
			openStoreKitBg2.setPosition(pos);
			
			pos.x -= openStoreKitBg2.getRawWidth()/2f;
			pos.x -= openStoreKitBg3.getRawWidth()/2f;
			openStoreKitBg3.setPosition(pos);
			
			pos.x += 7;
			pos.y -=5;
			
			coinSign.setPosition(pos);
		}
	}

    /// <summary>
    /// Same inventory gate as the store button; once the "coinmagnet" flag is saved the upgrade is
    /// owned and nothing is shown. Icon, button and background are each created only when missing.
    /// </summary>
    private void showCoinMagnetButton() {
        if (loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
            if (!Debug.isDebugBuild) {
                return;
            }
        }

        if (SaveManager.loadValueBool("coinmagnet"))
            return;

        if (this.coinMagnetIcon == null) {
            coinMagnetIcon = T2D.createSprite(T2DSpriteFrames.getFrame(70), new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 358, Camera.main.orthographicSize - 50, 0), 0 );
            coinMagnetIcon.tweenIn();
        }

        Vector3 _position = new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 270, Camera.main.orthographicSize - 52, 0);
        if (this.coinMagnetButton == null) {
            coinMagnetButton = this.gameObject.AddComponent<T2DEventButton>();
            coinMagnetButton.setEvent(new PEventObject(PEvent.BuyCoinMagnet));
            coinMagnetButton.setEntity(T2DSpriteFrames.getFrame(69));
            coinMagnetButton.setPosition(_position);
            coinMagnetButton.setCooldownTime(1.5f);
            coinMagnetButton.tweenIn();
            coinMagnetButton.setTouchMultiplier(2);

            
        }
        if (this.coinmagnetBg == null) {
            coinmagnetBg = T2D.createSprite(T2DSpriteFrames.getFrame(49), Vector3.zero, 0);

            coinmagnetBg.setPosition(new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 305, Camera.main.orthographicSize - 52, 0));
            coinmagnetBg.setScale(1.15f);
            coinmagnetBg.tweenIn();
        }
    }
	
	/// <summary>
	/// Hidden for good once "Coindoubler" is saved; that key's spelling must match the one written
	/// in productListReceived and onConsumeSuccessful.
	/// </summary>
	private void showCoinDoublerButton(){
		if (loadedProducts == null || loadedProducts.Count != productIDArray.Length){
			if ( ! Debug.isDebugBuild ){
				return;
			}
        }
		
		if (SaveManager.loadValueBool("Coindoubler"))
			return;
		
		Vector3 amountPosition = new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 168, Camera.main.orthographicSize - 35, 0);
		coinDoublerText = T2DString.createString<T2DString>("$", amountPosition, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold );
        coinDoublerText.tweenIn();


        Vector3 _position = new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 70, Camera.main.orthographicSize - 52, 0);
		if (this.coinDoublerButton == null){
			coinDoublerButton = this.gameObject.AddComponent<T2DEventButton>();
			coinDoublerButton.setEvent ( new PEventObject (PEvent.BuyCoinDoubler) );
			coinDoublerButton.setEntity ( T2DSpriteFrames.getFrame (47) );
			coinDoublerButton.setPosition ( _position );
			coinDoublerButton.setCooldownTime (1.5f);
			coinDoublerButton.tweenIn();
			coinDoublerButton.setTouchMultiplier (2);

		}
        if (this.coinDoublerBg == null) {
            coinDoublerBg = T2D.createSprite(T2DSpriteFrames.getFrame(49), Vector3.zero, 0);


            coinDoublerBg.setPosition(new Vector3(-(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + 105, Camera.main.orthographicSize - 52, 0));
            coinDoublerBg.setScale(1.15f);
            coinDoublerBg.tweenIn();
        }
	}

    /// <summary>
    /// The hide methods undo the matching show methods; closeStore calls all of them.
    /// </summary>
    private void hideCoinMagnet() {
        T2D.safeDestroy <T2DSprite>(ref coinMagnetIcon);
        T2D.safeDestroy<T2DEventButton>(ref coinMagnetButton);
        T2D.safeDestroy<T2DSprite>(ref coinmagnetBg);
    }
	private void hideCoinDoubler(){
		T2D.safeDestroy<T2DString > ( ref coinDoublerText);
        T2D.safeDestroy<T2DEventButton>(ref coinDoublerButton);
        T2D.safeDestroy<T2DSprite>(ref coinDoublerBg);
	}
	
	private void hideCoinContainer(){
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg);
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg2);
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg3);
		T2D.safeDestroy<T2DString>(ref coinSign);
	}
	
	private void hideOpenStoreKitButton(){
		T2D.safeDestroy<T2DEventButton > ( ref this.openStoreKitButton );
	}	

	/// <summary>
	/// Overlay items go at once; the container tweens out after 0.1 s and is destroyed 0.1 s later.
	/// Callers stop coroutines before starting this so a pending showStoreKit cannot rebuild items.
	/// </summary>
	private IEnumerator hideStoreKit () {
		T2D.safeDestroy<T2DEventButton>( ref closeButton);

        T3D.safeDestroy(ref storeKitItem1);
        T3D.safeDestroy(ref storeKitItem2);
        T3D.safeDestroy(ref storeKitItem3);

		T2D.safeDestroy (ref labelText1);
		T2D.safeDestroy (ref labelText2);
		T2D.safeDestroy (ref labelText3);
		
		T2D.safeDestroy (ref titleText);
		T2D.safeDestroy (ref sale25Stamp);
		T2D.safeDestroy (ref sale50Stamp);
		
        yield return new WaitForSeconds (0.1f);

		if (this.shopContainer != null)
            shopContainer.tweenOutPosition();


        yield return new WaitForSeconds(0.1f);
        T2D.safeDestroy(ref shopContainer);
	}
	
	/// <summary>
	/// Platforms appear 0.075 s apart, the container after 0.25 s more, then labels, title, close
	/// button and stamps. Real prices are used only when all five products are loaded, otherwise
	/// fixed dev labels. Each widget is created only when missing, so reopening adds no duplicates.
	/// </summary>
	private IEnumerator showStoreKit () {	
		
		showStoreKitItem (ref storeKitItem1, 1);
        yield return new WaitForSeconds(0.075f);
        showStoreKitItem(ref storeKitItem2, 2);
        yield return new WaitForSeconds(0.075f);
        showStoreKitItem(ref storeKitItem3, 3);
		yield return new WaitForSeconds(0.25f);
		
        if (shopContainer == null){
            shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame(20), ShopModule.POSITION_SHOP_CONTAINER, 0);
            shopContainer.tweenInPosition();
        }

        yield return new WaitForSeconds(0.1f);
		if (loadedProducts != null && loadedProducts.Count == productIDArray.Length){
			
			string label1 = getPrice(0);
			string label2 = getPrice(1);
			string label3 = getPrice(2);

            showLabelText(ref labelText1, label1, 1);
            showLabelText(ref labelText2, label2, 2);
            showLabelText(ref labelText3, label3, 3);
		}
		else {
			showLabelText ( ref labelText1, "1.99 DEV", 1);
			showLabelText ( ref labelText2, "8.99 DEV", 2);
			showLabelText ( ref labelText3, "29.99 DEV", 3);
		}
		
		if (titleText == null){
			titleText = T2DString.createString<T2DString>("Pick Coin Pack", new Vector3 (0, 175, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		}
		
		if (closeButton == null){
			closeButton = this.gameObject.AddComponent<T2DEventButton>();
			closeButton.setEvent ( new MessagePEventObject(PEvent.CloseStoreKit, caller) );
			closeButton.setEntity ( T2DSpriteFrames.getFrame (22) );
			closeButton.setPosition ( ShopModule.POSITION_CONTAINER_BUTTON );
			closeButton.tweenIn();
		}
		createStamps();

    }
	
	/// <summary>
	/// Searches by product ID rather than relying on the inventory's order; returns the trimmed
	/// price, or an empty string when the ID is absent.
	/// </summary>
	private string getPrice(int index){
		
		string productKey = productIDArray[index];
		
		for (int itemIndex = 0; itemIndex < loadedProducts.Count; itemIndex++){
			
			if (loadedProducts[itemIndex].productId == productKey){
				return loadedProducts[itemIndex].price.Trim();
			}
		}
		
		return string.Empty;
	}
	
	
	/// <summary>
	/// Loads prefab "CoinPlatform"+n at x = -3.4 + 1.7n, i.e. -1.7, 0 and 1.7 for n = 1..3; tapping
	/// it dispatches BuyStoreItem with n.
	/// </summary>
	private void showStoreKitItem ( ref GameObject _entity , int _number) {
		if (_entity == null) {
            _entity = T3D.instantiateRaw ( "CoinPlatform"+ _number, new Vector3 ( -3.4f + ((_number * 1.7f)) , 0.7f , 4 ) );
            T3D.makeEventButton(_entity, new IntPEventObject(PEvent.BuyStoreItem, _number) );
            T3D.makeRotating (_entity, new Vector3(0, 20, 0));
            T3D.makeFloating (_entity, new Vector3(0, 0.00075f, 0), 0.75f);      
		}
		
	}
	
	/// <summary>
	/// x = -500 + 250n puts labels 1..3 at -250, 0 and 250, below their platforms.
	/// </summary>
	private void showLabelText(ref T2DString _entity, string _label, int _number){
		if (_entity == null) {
			_entity = T2D.createString<T2DString>(_label, new Vector3 ( -500 +(250 *_number) , -165 , 0 ), 0.4f, FAlign.CENTER , FAlign.CENTER, FontColor.Gold, -1f);
		}
	}
	
    
	/// <summary>
	/// Destroying first keeps repeated openings from stacking stamps.
	/// </summary>
	private void createStamps(){

		T2D.safeDestroy( ref sale25Stamp );
		T2D.safeDestroy( ref sale50Stamp );
		
		
		sale25Stamp = T2D.createSprite (T2DSpriteFrames.getFrame (41), new Vector3 ( 95, -160, 0 ), -30, 100);
		sale50Stamp = T2D.createSprite (T2DSpriteFrames.getFrame (42), new Vector3 ( 360, -160, 0 ), -30, 100);
	
	}
	
	
	/// <summary>
	/// billingNotSupported and queryInventoryFailed share productListFail; consume and purchase
	/// failures only log.
	/// </summary>
	private void bindStoreKitEvents(){
		GoogleIABManager.billingSupportedEvent += onBillingInitialized;
		GoogleIABManager.billingNotSupportedEvent += productListFail;
		GoogleIABManager.queryInventoryFailedEvent += productListFail;
		GoogleIABManager.queryInventorySucceededEvent += productListReceived;
		GoogleIABManager.consumePurchaseFailedEvent += onConsumeFailed; 
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
		GoogleIABManager.purchaseSucceededEvent += onPurchaceSuccessful; 		
		
	}
	
	private void unbindStoreKitEvents(){
		GoogleIABManager.billingSupportedEvent -= onBillingInitialized;
		GoogleIABManager.billingNotSupportedEvent -= productListFail;
		GoogleIABManager.queryInventoryFailedEvent -= productListFail;
		GoogleIABManager.queryInventorySucceededEvent -= productListReceived;
		GoogleIABManager.consumePurchaseFailedEvent -= onConsumeFailed; 
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
		GoogleIABManager.purchaseSucceededEvent -= onPurchaceSuccessful; 		
		
	}
	/// <summary>
	/// The error text is not used. With the overlay open, CloseStoreKit is dispatched so other
	/// modules see the close as well.
	/// </summary>
	private void productListFail ( string error = null) {
		if (inStorekit){
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CloseStoreKit, caller));
		} else {
			closeStore();
		}
	}
	
	/// <summary>
	/// Coroutines are stopped before hideStoreKit starts so a pending showStoreKit cannot keep
	/// building.
	/// </summary>
	private void closeStore(){
		StopAllCoroutines();
		StartCoroutine(hideStoreKit ());
		hideOpenStoreKitButton();
		hideCoinDoubler();
		hideCoinMagnet();
		hideCoinContainer();
	}
	
	// Event Callbacks
	private void productListReceived (List<GooglePurchase> something, List<GoogleSkuInfo> _productList) {
		
		foreach (GoogleSkuInfo product in _productList) {
			Debug.Log(product.productId + " " + product.price);
		}
		
		
		foreach (GooglePurchase purchase in something) {
			Debug.Log(purchase.productId + " " + purchase.purchaseState.ToString());
			
			if (purchase.productId == productIDArray[3]){
				
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){
					hideCoinDoubler();
					SaveManager.saveValue("Coindoubler", true);
					Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 3) );
				}
			} else if (purchase.productId == productIDArray[4]){
				
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){
					hideCoinMagnet();
					SaveManager.saveValue("coinmagnet", true);
					Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 4) );
				}
			} else {
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){
					GoogleIAB.consumeProduct (purchase.productId);
				}
			}
			
		}	
		

		loadedProducts = _productList;
		
	}
	
	private void purchaseCancelled(string _message){
		
	}
	
	/// <summary>
	/// Only logs the error and response code.
	/// </summary>
	private void purchaseFailed(string _error, int _responseCode) {
		
		string response = _error;
		if (_error == null){
			response = " NULL";
		}

		Debug.Log (_error + " / " + _responseCode);
	}
	
	/// <summary>
	/// Upgrades are left unconsumed so Google Play keeps them owned and inventory restores them;
	/// coin packs are consumed so they can be bought again. The reward is granted right away,
	/// without waiting for the consume result.
	/// </summary>
	private void onPurchaceSuccessful(GooglePurchase _transaction) {
		if (_transaction.productId == productIDArray[3] || _transaction.productId == productIDArray[4]) {
			onConsumeSuccessful ( _transaction);
		}
		else {
			GoogleIAB.consumeProduct (_transaction.productId);
			onConsumeSuccessful ( _transaction);
		}
	}
	
	private void onPurchaceFailed(string _error) {
		Debug.Log ("PURCHACE FAILED " + _error);
		
	}
	
	private void onConsumeFailed(string _error) {
		Debug.Log ("CONSUME FAILED " + _error);
	}
	
	/// <summary>
	/// Maps a product ID to its reward. PurchasedStoreItem carries the 0-based productIDArray
	/// index, so the IDs here must stay in step with that array. Unknown IDs show an alert.
	/// </summary>
	private void onConsumeSuccessful(GooglePurchase _transaction){
		switch (_transaction.productId){
		case "iap001" :
			Lantalin.dispatchEvent ( new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[0], false, true) );
			Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 0) );
			T3D.instantiate("CoinRain");
			break;
		case "iap002v2" :
			Lantalin.dispatchEvent ( new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[1], false, true) );
			Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 1) );
			T3D.instantiate("CoinRain");
			break;
		case "iap003" :
			Lantalin.dispatchEvent ( new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[2], false, true) );
			Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 2) );
			T3D.instantiate("CoinRain");
			break;
		case "iap004":
			hideCoinDoubler();
			SaveManager.saveValue("Coindoubler", true);
			Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 3) );
			break;
			
		case "iap005":
			hideCoinMagnet();
			SaveManager.saveValue("coinmagnet", true);
			Lantalin.dispatchEvent ( new IntPEventObject(PEvent.PurchasedStoreItem, 4) );
			break;
		default :
			UIKit.alertView("Purchase error!", "Product not found.", "OK");
			break;
		}
	}
	
}
