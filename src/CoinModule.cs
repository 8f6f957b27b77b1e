/*
 * Keeps the player's saved coin total in step with game events and draws three gold coin readouts:
 * an in-game counter, a post-game result and a shop balance. handleEvent sends each event to
 * saving, spending or display work. Coins tapped during a round build up in currentGameCoins and
 * reach the save only on GameOver, while other received coins are saved at once. Shop spending is
 * held in spentMoney until EnterGame turns it into a SpentCoins event, which this module also
 * handles. Every coroutine start here follows StopAllCoroutines, so a new display animation
 * replaces any running one.
 */
using UnityEngine;
using System.Collections;

public class CoinModule : AbstractModule
{
    /// <summary>
    /// Coins committed in the shop or level selection but not yet taken from the save. It is static
    /// so checkBalance can read it. ActivateWeapon replaces it with the event's total, the menu and
    /// shop entries clear it, and EnterGame turns it into a real deduction.
    /// </summary>
    private static int spentMoney = 0;
    /// <summary>
    /// Top-left anchor for the in-game counter, set in Start. Half the screen width in UI units
    /// gives the left edge, and the anchor sits 35 in from it and 70 below the camera's top.
    /// </summary>
    public static Vector3 COINS_POSITION_INGAME {get; private set;}

    private T2DString gameCoinText;
    private T2DString resultCoinUIText;
    private T2DString shopCoinUIText;

    /// <summary>
    /// Baseline for the post-game count: newCoins is the saved total minus this value. It is reset
    /// to the saved total on EnterGame and after each result, and purchases move it up.
    /// </summary>
    private int lastCoinsInResult;
    /// <summary>
    /// The value the shop readout last showed. The next roll starts from it, so entering the shop
    /// animates any change since the last showing.
    /// </summary>
    private int lastCoinsInShop;
    
    private int newCoins;
    private int currentGameCoins;

    /// <summary>
    /// True only between GameOver and the next EnterGame. processResult sends NewCoins only when it
    /// is set, so an exit without GameOver reports nothing.
    /// </summary>
    private bool lastGameFinishedProperly;

    public override void Awake()
    {
        base.Awake();
        // Both baselines start at the saved total, so coins already owned count neither as new nor
        // as a shop change.
        lastCoinsInResult = SaveManager.loadValueInt("Coins");
        lastCoinsInShop = SaveManager.loadValueInt("Coins");
    }
    
    public void Start()
    {
        COINS_POSITION_INGAME = new Vector3(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 35,
                                       Camera.main.orthographicSize - 70,
                                       0);
    }
    
    public override void handleEvent(PEventObject thisEvent)
    {
        switch(thisEvent.m_event)
        {
        case PEvent.ExitMenu:
        case PEvent.OpenCoinGuyAdvert:
            
            // Leaving the menu or opening the coin advert drops any pending spend and removes the
            // result text mid-animation.
            spentMoney = 0;
            
            StopAllCoroutines();
            removeResult();
            break;

        case PEvent.EnterShop:
        case PEvent.EnterLevelSelection:
            
            // The pending spend is cleared before the readout is built, so the shop starts from
            // the full saved total.
            spentMoney = 0;

            createShop();
            break;

        case PEvent.ExitShop:
        case PEvent.ExitLevelSelection:

            removeShop();
            break;

        case PEvent.ActivateWeapon:
            // The event carries the whole pending total, not an increment. The shop shows the
            // saved total minus it, e.g. 1000 saved and 300 pending shows 700.
            spentMoney = ((IntPEventObject)thisEvent).m_int;
            updateShop(SaveManager.loadValueInt("Coins") - spentMoney);
            
            break;

        case PEvent.SpentCoins:
            coinsSpent(((IntPEventObject)thisEvent).m_int);
            break;

        case PEvent.BoughtItem:
            
            // Unlike ActivateWeapon, a bought item is taken from the save at once, and the shop
            // rolls to the new total.
            coinsSpent(((IntPEventObject)thisEvent).m_int);
            updateShop(SaveManager.loadValueInt("Coins"));
            break;
            
        case PEvent.EnterGame:

            lastGameFinishedProperly = false;
            // The pending spend goes out as a SpentCoins event whose value is fixed when the event
            // is built, so clearing spentMoney afterwards doesn't change it.
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.SpentCoins, spentMoney));
            
            spentMoney = 0;
            lastCoinsInShop = SaveManager.loadValueInt("Coins");
            lastCoinsInResult = SaveManager.loadValueInt("Coins");
            break;

        case PEvent.GameOver:
            
            // Tapped coins from this round are saved only here, to both the spendable and the
            // lifetime totals.
            SaveManager.addToValue("Coins", currentGameCoins);
            SaveManager.addToValue("TotalCoins", currentGameCoins);
            lastGameFinishedProperly = true;
            break;

        case PEvent.ExitGame:
            
            StopAllCoroutines();
            // exitIngame fades and removes the in-game counter, while processResult runs at once
            // and works out the result from the save.
            StartCoroutine(exitIngame());
            processResult();
            break;

        case PEvent.CoinsReceived:
            CoinPEventObject coinEvent = (CoinPEventObject) thisEvent;
            // A tapped coin only raises the round's counter, and the save gets it on GameOver. A
            // purchased coin is saved at once, and so is a coin that is neither tapped nor
            // purchased. A coin that is both goes to the counter and to the save.
            if(coinEvent.tappedCoin)
            {
                addCoins(coinEvent.coinCount);
            }
            if(coinEvent.purchasedCoins)
            {
                // Moving the result baseline up by the bought coins keeps them out of the next
                // result's new-coin count.
                lastCoinsInResult += coinEvent.coinCount;
                SaveManager.addToValue("Coins", coinEvent.coinCount); 
            }
            else if (!coinEvent.tappedCoin)
            {
                SaveManager.addToValue("Coins", coinEvent.coinCount);
            }
            
            updateShop(SaveManager.loadValueInt("Coins"));
            break;
            
        case PEvent.StartUpdatingCoins:
            
            StopAllCoroutines();
            // Shows the amount processResult stored as LastCoins. The fanfare coroutine then
            // signals StopUpdatingCoins.
            StartCoroutine(fanfareIn(SaveManager.loadValueInt("LastCoins")));
            
            break;
        
        case PEvent.StopUpdatingCoins:
            
            StopAllCoroutines();
            StartCoroutine(fanfareOut());
            break;
        
        case PEvent.ResetApplication:

            lastCoinsInResult = 0;
            break;
        
        case PEvent.ResultLoop:
            
            StopAllCoroutines();
            MessagePEventObject resultObject = (MessagePEventObject)thisEvent;
            
            // A "Coins" message shows the result and sends "Score" 3.5 s later. A "Score" message
            // only fades the coin result out.
            if(resultObject.m_message == "Coins")
            {
                StartCoroutine(resultIn(SaveManager.loadValueInt("LastCoins")));
            }
            if(resultObject.m_message == "Score")
            {
                resultOut();
            }
            
            break;
        
        case PEvent.StartCountdown:
            
            // Each countdown starts a fresh round count. The counter text exists only in Normal
            // mode, but addCoins still counts when it is absent.
            currentGameCoins = 0;

            StopAllCoroutines();
            if(Lantalin.gameMode == GameMode.Normal)
            {
                StartCoroutine(createGameCoins());
            }
            break;
            
        case PEvent.ScreenDragStarted:
            StopAllCoroutines();
            removeResult();
            break;
        }
    }

    /// <summary>
    /// Checks the price against what is left after pending spending, e.g. 1000 saved and 300
    /// pending allows prices up to 700.
    /// </summary>
    public static bool checkBalance(int _price)
    {
        if(_price <= SaveManager.loadValueInt("Coins") - spentMoney)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool offerFreebie()
    {
        // True on rounds ending in 5 when coinmagnet isn't owned, or ending in 0 when Coindoubler
        // isn't, e.g. RoundCount 15 or 20. A RoundCount of 0 also passes the second test.
        if (!SaveManager.loadValueBool("coinmagnet") && SaveManager.loadValueInt("RoundCount") % 10 == 5)
        {
            return true;
        }
        if(!SaveManager.loadValueBool("Coindoubler") && SaveManager.loadValueInt("RoundCount") % 10 == 0)
        {
            return true;
        }
        return false;
    }
    
    private void addCoins(int _addition)
    {
        // Rolls the counter from the old total to the new one in steps of 2 with a "$" prefix.
        // With no counter text, the coins are still counted.
        currentGameCoins += _addition;
        if(gameCoinText == null) {return;}
        gameCoinText.StopAllCoroutines();
        gameCoinText.rollNumber(currentGameCoins - _addition, currentGameCoins, 2, "$");
    }
    
    private void processResult()
    {
        // Example: a baseline of 1000 and 1150 saved gives 150 new coins. That is 125 or more, so
        // FanfareParameter 3 is sent. The baseline then moves to 1150, and 150 is stored as
        // LastCoins for the fanfare and result displays.
        newCoins = SaveManager.loadValueInt("Coins") - lastCoinsInResult;
        if(lastGameFinishedProperly)
        {
            string weaponName = SaveManager.loadValueString("WeaponName", false);
            Lantalin.dispatchEvent(new PostGamePEventObject(PEvent.NewCoins, newCoins, weaponName));
        }
        if(newCoins >= 125)
        {
            Lantalin.dispatchEvent(new IntPEventObject(PEvent.FanfareParameter, 3));
        }
        lastCoinsInResult = SaveManager.loadValueInt("Coins");
        SaveManager.saveValue("LastCoins", newCoins);
    }
    
    private void coinsSpent(int _amount)
    {
        // Clamps at zero: 100 saved and 150 spent saves 0 instead of -50, and spending exactly the
        // total also lands on 0.
        if(SaveManager.loadValueInt("Coins") - _amount <= 0)
        {
            SaveManager.saveValue("Coins", 0);
        }
        else
        {
            SaveManager.subtractFromValue("Coins", _amount);
        }
    }

    IEnumerator exitIngame()
    {
        if(gameCoinText != null)
        {
            gameCoinText.fadeOut(0.0f);
            // The 0.25 s wait lets the fade play before the text is destroyed.
            yield return new WaitForSeconds(0.25f);

            removeGameCoins();
        }
        else {yield return null;}
    }
    
    private IEnumerator createGameCoins()
    {
        // Waits a second, then replaces any old counter with a fresh "$0" one at the top-left
        // anchor.
        yield return new WaitForSeconds(1.0f);
        
        removeGameCoins();
        
        gameCoinText = T2DString.createString<T2DString>("$" + "0", COINS_POSITION_INGAME, 0.4f, FAlign.LEFT, FAlign.TOP, FontColor.Gold);
        gameCoinText.bounceOnceFast(0);
    }
    
    private void removeGameCoins()
    {
        T2D.safeDestroy(ref gameCoinText);
    }
    
    private void createResult(int _result)
    {
        removeResult();
        resultCoinUIText = T2DString.createString<T2DString>(
            "$" + _result.ToString(), 
            new Vector3(320, -17, 0),
            0.55f,
            FAlign.CENTER,
            FAlign.CENTER,
            FontColor.Gold
        );
    }

    private void removeResult()
    {
        T2D.safeDestroy(ref resultCoinUIText);
    }
    
    private IEnumerator resultIn(int _result)
    {
        yield return new WaitForSeconds(0.5f);
        // The text is built only if none exists, so an earlier result text is reused and its
        // number is not changed.
        if(resultCoinUIText == null)
        {
            createResult(_result);
        }
        resultCoinUIText.fadeIn(0);
        yield return new WaitForSeconds(3.0f);
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Score"));
        
    }
    
    private void resultOut()
    {
        if(resultCoinUIText != null)
        {
            resultCoinUIText.fadeOut(0);
        }
    }
    
    private IEnumerator fanfareIn(int _result)
    {
        // In Car mode nothing is drawn, but StopUpdatingCoins is still sent so the fanfare chain
        // goes on to scores.
        if(Lantalin.gameMode != GameMode.Car)
        {
            resultCoinUIText = T2DString.createString<T2DString>(
                "$" + _result, 
                new Vector3(330, -15, 0),
                0.65f,
                FAlign.CENTER,
                FAlign.CENTER,
                FontColor.Gold
            );
            resultCoinUIText.slamInScreen();
            dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));
            yield return new WaitForSeconds(0.5f);
            resultCoinUIText.bounceOnceFast(0);
            
        }
        Lantalin.dispatchEvent(new PEventObject(PEvent.StopUpdatingCoins));
        yield return null;
    }
    
    private IEnumerator fanfareOut()
    {
        // Keeps the fanfare number up for a second, fades it, and removes it 0.25 s later.
        yield return new WaitForSeconds(1.0f);
        if(resultCoinUIText != null)
        {
            resultCoinUIText.fadeOut(0);
        }
        yield return new WaitForSeconds(0.25f);
        removeResult();
    }

    private void createShop()
    {
        T2D.safeDestroy(ref shopCoinUIText);
        // The readout is built with the previous value and then rolled to the saved total, e.g.
        // 800 shown rolls up to 1300 after a 500-coin round.
        shopCoinUIText = T2DString.createString<T2DString>(lastCoinsInShop.ToString(), new Vector3(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor - 95,
                                                                            Camera.main.orthographicSize - 35 ,
                                                                            0),
                                   0.8f,
                                   FAlign.RIGHT,
                                   FAlign.CENTER,
                                   FontColor.Gold);
        updateShop(SaveManager.loadValueInt("Coins"));
    }

    private void removeShop()
    {
        T2D.safeDestroy(ref shopCoinUIText);
    }
    
    private void updateShop(int _newCoins)
    {
        // With no shop text it returns before lastCoinsInShop changes, so the next createShop
        // rolls from the older value.
        if(shopCoinUIText == null) {return;}
        shopCoinUIText.setText(_newCoins.ToString());
        shopCoinUIText.StopAllCoroutines();
        // Roll step is a tenth of the change, e.g. 500 to 1500 uses 100; changes under 10 give 0,
        // which rolls by 1.
        shopCoinUIText.rollNumber(lastCoinsInShop, _newCoins, Mathf.Abs(_newCoins - lastCoinsInShop) / 10, null, true);
        lastCoinsInShop = _newCoins;
    }
}
