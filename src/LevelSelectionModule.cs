/*
 * Builds the game-mode selection screen: a title, a back button and a centred horizontal row of 3D
 * cards, one per mode plus an FPS card. EnterLevelSelection and CloseStoreKit with the "level"
 * message build the screen after a 0.25 s delay through showButtons. ExitLevelSelection and
 * OpenStoreKit with "level" tear it down, and each path also swaps the Android back callback.
 * Tapping a locked card checks the coin balance, then stores the card and mode in unconfirmed and
 * unconfirmedMode and opens a native dialog whose positive handler unlocks the mode.
 * unconfirmedMode equal to Normal also marks the FPS dialog, whose positive handler opens a store
 * page instead.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Collections; 

public class LevelSelectionModule : AbstractModule
{
	private T2DStateButton backButton;

    private List<T3DEventActionButton> levelCards = null;

    private Action backAction;

    private GameObject sliderParent;

    private T2DString titleText;

    private GameObject unconfirmed;
    private GameMode unconfirmedMode;

    private NativeDialog ongoingConfirmationDialog; 

    /// <summary>
    /// Coin prices, read with the indexer, so any locked mode passed to startWithMode needs an
    /// entry here or the lookup throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<GameMode, int> gameModePricesL = new Dictionary<GameMode, int>
    {
        { GameMode.Normal, 0},
        { GameMode.Endless, 1},
        { GameMode.Pointless, 5000 },
        { GameMode.PrinterJam, 10000},
        { GameMode.Car, 15000 }
    };

    /// <summary>
    /// Text used as the purchase dialog message. Normal and Endless are empty because neither gets
    /// a purchase card in createLevelButtons.
    /// </summary>
    private static Dictionary<GameMode, string> gameModeDescriptionsL = new Dictionary<GameMode, string>()
    {
        { GameMode.Normal, string.Empty },
        { GameMode.Endless, string.Empty },
        { GameMode.Pointless, "Pointless: Just smash and relax, no time/score/coins!" },
        { GameMode.PrinterJam, "Printer Jam: 60 seconds to smash as many printers as you can!" },
        { GameMode.Car, "Bonus Car: Time attack to destroy the bonus car!" }
    };

    private const float PRICE_TAG_FONT_SIZE = 0.27F;

    /// <summary>
    /// {0} receives the price, for example "Unlock for 5000 Coins?" for Pointless.
    /// </summary>
    private const string CONFIRMATION_TITLE_MODES = "Unlock for {0} Coins?";
    private const string CONFIRMATION_MESSAGE_MODES = "{0}";
    private const string CONFIRMATION_POSITIVE = "BUY";

    private void createTitle(string _title)
    {
        T2D.safeDestroy(ref titleText);

        titleText = T2DString.createString(_title, new Vector3(0, 260, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
        titleText.tweenIn();
    }

    public LevelSelectionModule() : base()
    {
        
    }

    public override void Awake()
    {
        base.Awake();

        levelCards = new List<T3DEventActionButton>();
    }

    void Update()
    {
		if (backButton != null && backAction != null && Input.GetKeyDown(KeyCode.Escape))
		{
			backAction();
		}
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.OpenStoreKit:
                var openStoreEvent = (MessagePEventObject)thisEvent;

                // Only a store opened with the "level" message hides this screen; store openings
                // with other messages leave it alone.
                if (openStoreEvent.m_message == "level")
                {
                    StopAllCoroutines();

                    T2D.safeDestroy(ref titleText);
                    T2D.safeDestroy(ref backButton);

                    destroyLevelButtons();

                    // While the store is open over this screen, back closes the store instead of
                    // returning to the Shop state.
                    AndroidBackButton.onPressCallback = onBackButtonStore;
                }
                break;
            case PEvent.CloseStoreKit:
                var closeStoreEvent = (MessagePEventObject)thisEvent;

                if (closeStoreEvent.m_message == "level")
                {
                    StopAllCoroutines();

                    createTitle("Select game mode");
                    StartCoroutine(showButtons());

                    AndroidBackButton.onPressCallback = onBackButton;
                }
                break;
            case PEvent.EnterLevelSelection:
                StopAllCoroutines();

                createTitle("Select game mode");
                StartCoroutine(showButtons());

                AndroidBackButton.onPressCallback = onBackButton;

                break;
            case PEvent.ExitLevelSelection:
                StopAllCoroutines();

                T2D.safeDestroy(ref titleText);
                T2D.safeDestroy(ref backButton);

                destroyLevelButtons();

                // Clears the callback so back does nothing here once the screen has been left.
                AndroidBackButton.onPressCallback = null;     
                break;
            case PEvent.Resume:
                break;
        }
    }

    void onBackButton()
    {
        Lantalin.instance.changeStateTo(LantalinState.Shop);
    }

    void onBackButtonStore()
    {
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.CloseStoreKit, "level"));
    }

    private void destroyLevelButtons()
    {
        // Handlers are detached first, so answering a dialog that is still open cannot act on
        // cards that are being destroyed.
        clearOngoingConfirmationDialog();

        // The coroutine receives the current sliderParent reference. It shrinks the row over 0.2 s
        // and destroys it at 0.21 s, so the tween finishes first.
        StartCoroutine(destroyButtons(sliderParent));
        levelCards.Clear();
    }
    
    private IEnumerator destroyButtons(GameObject _button)
    {
        iTween.ScaleTo(_button, Vector3.zero, 0.2f);

        yield return new WaitForSeconds(0.21F);

        T3D.safeDestroy(ref _button);
    }

    private void createLevelButtons()
    {
        // Rebuilding always discards any previous row, including one still shrinking from
        // destroyButtons after StopAllCoroutines cancelled it.
        if (sliderParent != null)
        {
            UnityEngine.GameObject.Destroy(sliderParent);
        }

		sliderParent = new GameObject("LevelButtonSliderParent");

		float width = 100.0f;
        float sliderWidth = 0;

		float spacing = 1.0F;
        float tagHeight = 1.3F;

		// 1st

		Action onClick = () => startWithMode(null, GameMode.Normal);

        // The Normal card passes null as its card. startWithMode only uses the card for locked
        // modes, and there a null card makes confirmPurchase return without a dialog.
        GameObject normalCard = T3D.instantiateRaw("LevelCard1");

        T3DEventActionButton normalLevelButton = T3D.makeEventActionButton(normalCard, null, onClick);
		levelCards.Add(normalLevelButton);

        width = normalCard.GetComponent<Renderer>().bounds.extents.x;
        // The end cards add half their extent and the middle cards add a full extent, giving
        // sliderWidth = e0/2 + e1 + e2 + e3 + e4/2 + 4 * spacing. With every extent 1 and spacing
        // 1 this is 8, so cards land at -4, -2, 0, 2 and 4, symmetric about the parent.
        sliderWidth += width * 0.5f;
        sliderWidth += spacing;

        {
            GameObject printerJamCard = T3D.instantiateRaw("LevelCard2");
            // makeEventActionButton receives the delegate value at call time, so reassigning
            // onClick for later cards does not change this button. Each lambda captures its own
            // local card.
            onClick = () => startWithMode(printerJamCard, GameMode.PrinterJam);

            T3DEventActionButton popArtLevelButton = T3D.makeEventActionButton(printerJamCard, null, onClick);

            // A price tag is added only while the mode is locked. Its offset below the card is
            // scaled by the same factor later applied to the whole row.
            if (!Lantalin.isUnlocked(GameMode.PrinterJam))
            {
                PrizeTag tag = popArtLevelButton.gameObject.AddComponent<PrizeTag>();
                tag.yOffset = -tagHeight * GearShopModule.relativeScaleFactorTM;
                tag.createPrizeTag(true, gameModePricesL[GameMode.PrinterJam].ToString(), false, PRICE_TAG_FONT_SIZE);
            }

            levelCards.Add(popArtLevelButton);

            width = printerJamCard.GetComponent<Renderer>().bounds.extents.x;
            sliderWidth += width;
            sliderWidth += spacing;

            GameObject carCard = T3D.instantiateRaw("LevelCard4");
            onClick = () => startWithMode(carCard, GameMode.Car);

            T3DEventActionButton carLevelButton = T3D.makeEventActionButton(carCard, null, onClick);

            if (!Lantalin.isUnlocked(GameMode.Car))
            {
                PrizeTag tag = carLevelButton.gameObject.AddComponent<PrizeTag>();
                tag.yOffset = -tagHeight * GearShopModule.relativeScaleFactorTM;
                tag.createPrizeTag(true, gameModePricesL[GameMode.Car].ToString(), false, PRICE_TAG_FONT_SIZE);
            }


            levelCards.Add(carLevelButton);

            width = carCard.GetComponent<Renderer>().bounds.extents.x;
            sliderWidth += width;
            sliderWidth += spacing;
        }


        GameObject levelCardPointless = T3D.instantiateRaw("LevelCard3");
        onClick = () => startWithMode(levelCardPointless, GameMode.Pointless);

        T3DEventActionButton pointlessLevelButton = T3D.makeEventActionButton(levelCardPointless, null, onClick);

        if (!Lantalin.isUnlocked(GameMode.Pointless))
		{
			PrizeTag tag = pointlessLevelButton.gameObject.AddComponent<PrizeTag>();
            tag.yOffset = -tagHeight * GearShopModule.relativeScaleFactorTM;
            tag.createPrizeTag(true, gameModePricesL[GameMode.Pointless].ToString(), false, PRICE_TAG_FONT_SIZE);
		}

        levelCards.Add(pointlessLevelButton);

        width = levelCardPointless.GetComponent<Renderer>().bounds.extents.x;
        sliderWidth += width;
        sliderWidth += spacing;

        GameObject fpsModeCard = T3D.instantiateRaw("FpsModeCard");
        onClick = () => startFps(fpsModeCard);
        T3DEventActionButton fpsModeButton = T3D.makeEventActionButton(fpsModeCard, null, onClick);

        // The FPS card shows "GET FREE" until the "fps" flag is saved, and it never charges coins.
        if (!SaveManager.loadValueBool("fps"))
		{
            PrizeTag tag = fpsModeButton.gameObject.AddComponent<PrizeTag>();
            tag.yOffset = -tagHeight * GearShopModule.relativeScaleFactorTM;
            tag.createPrizeTag(false,"GET FREE", false, PRICE_TAG_FONT_SIZE);
		}

		levelCards.Add(fpsModeButton);

        width = fpsModeCard.GetComponent<Renderer>().bounds.extents.x;
        sliderWidth += width * 0.5f;

        float halfWidth = (sliderWidth * 0.5f);

        float startSliderWidth = -halfWidth;

		// Extents are measured in world space before reparenting and scaling, and each card
		// advances the cursor by spacing plus its own extent, matching the sum built above.
		foreach (var levelCard in levelCards)
		{
			levelCard.transform.parent = sliderParent.transform;

            levelCard.transform.localPosition = new Vector3(startSliderWidth, 0, 0);

			float w = levelCard.GetComponent<Renderer>().bounds.extents.x;
            startSliderWidth += spacing + w;
		}

		// Scaling is applied after positioning, so card sizes and gaps shrink or grow together.
		sliderParent.transform.localScale = sliderParent.transform.localScale * GearShopModule.relativeScaleFactorTM;


		sliderParent.transform.position = new Vector3(0, 0.9f, 6);
    }

    private void startFps(GameObject _button)
    {
        // With "fps" saved, the card starts Normal mode with fpsMode on; otherwise it opens the
        // store dialog.
        if (SaveManager.loadValueBool("fps"))
        {
            startWithMode(null, GameMode.Normal, true);
        }
        else
        {
            confirmFps(_button);
        }
    }
    
    private void startWithMode(GameObject _button, GameMode _selectedMode, bool fps = false)
    {
        // Set before the unlock check, so tapping any other card also resets fpsMode to false.
        GameModule.fpsMode = fps;

        if (Lantalin.isUnlocked(_selectedMode) == false)
        {
            int cost = gameModePricesL[_selectedMode];


            // With too few coins, only NoCoins is dispatched; no dialog opens and the pending
            // selection is left unchanged.
            if (CoinModule.checkBalance(cost) == false)
            {
                Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
            }
            else
            {
                unconfirmed = _button;
                unconfirmedMode = _selectedMode;

                confirmPurchase(unconfirmed, unconfirmedMode);
            }
        }
        else
        {
            Lantalin.setMode(_selectedMode);

            // The freebie offer is checked only for Normal mode, and its result decides whether
            // the free-trial state comes before the game.
            if (Lantalin.gameMode == GameMode.Normal && CoinModule.offerFreebie())
            {
                Lantalin.instance.changeStateTo(LantalinState.FreeTrialDisplay);
            }
            else
            {
                Lantalin.instance.changeStateTo(LantalinState.Game);
            }
        }
    }


    private IEnumerator showButtons()
    {
        yield return new WaitForSeconds(0.25F);

        createLevelButtons();

        // The back button is created once and reused on later entries until ExitLevelSelection or
        // OpenStoreKit destroys it.
        if (backButton == null)
        {
			backButton = gameObject.AddComponent<T2DStateButton>();
			backButton.setStateTo(LantalinState.Shop);
			backButton.setEntity(T2DSpriteFrames.getFrame(16));
			backButton.setScale(Vector3.one * 1.4f); // scale
            backButton.setTouchMultiplier(2f); // touch area to x2
			backButton.tweenIn();
			// Placed 55 units in from the left screen edge.
			backButton.setPosition(new Vector3(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 55, 0, 0));
        }
    }

    private void confirmFps(GameObject _item)
    {
        // Normal is the marker that sends confirmationPositive down the store-page path instead of
        // an unlock.
        unconfirmedMode = GameMode.Normal;
        unconfirmed = _item;

        if (_item == null)
        {
            unconfirmed = null;
            return;
        }

        {
            string title = "Unlock?";
            string message = "Install and play smash the school to play";

            // Handlers added here are removed only in clearOngoingConfirmationDialog.
            ongoingConfirmationDialog = new NativeDialog("Open store", "Cancel");
            ongoingConfirmationDialog.positiveEvent += confirmationPositive;
            ongoingConfirmationDialog.negativeEvent += confirmationNegative;
            ongoingConfirmationDialog.show(title, message);
        }
    }

    private void confirmPurchase(GameObject _item, GameMode _selectedMode)
    {
        if (_item == null)
        {
            unconfirmed = null;
            return;
        }

        string title = string.Format(CONFIRMATION_TITLE_MODES, gameModePricesL[_selectedMode].ToString());
        string message = string.Format(CONFIRMATION_MESSAGE_MODES, gameModeDescriptionsL[_selectedMode].ToString());

        ongoingConfirmationDialog = new NativeDialog(CONFIRMATION_POSITIVE, "Cancel");
        ongoingConfirmationDialog.positiveEvent += confirmationPositive;
        ongoingConfirmationDialog.negativeEvent += confirmationNegative;
        ongoingConfirmationDialog.show(title, message);
    }

    private void clearOngoingConfirmationDialog()
    {
        if (ongoingConfirmationDialog != null)
        {
            ongoingConfirmationDialog.positiveEvent -= confirmationPositive;
            ongoingConfirmationDialog.negativeEvent -= confirmationNegative;
        }

        unconfirmed = null;
        ongoingConfirmationDialog = null;
    }

    private void confirmationPositive()
    {
        // Any mode other than Normal takes the purchase path, which needs unconfirmed to hold the
        // tapped card set in startWithMode.
        if (unconfirmedMode != GameMode.Normal)
        {
            PrizeTag tag = unconfirmed.GetComponent<PrizeTag>();

            if (tag != null)
            {
                tag.removeTag();
            }

            var particleSys = unconfirmed.GetComponentInChildren<ParticleSystem>();

            if (particleSys != null)
                particleSys.Play();

            // The mode is unlocked first, then BoughtItem reports the price taken from
            // gameModePricesL.
            Lantalin.unlockMode(unconfirmedMode);

            Lantalin.dispatchEvent(new IntPEventObject(PEvent.BoughtItem, gameModePricesL[unconfirmedMode]));

            unconfirmed = null;
            unconfirmedMode = GameMode.Normal;
        }
        else
        {
            // The visit counter "ofs" grows by at most one until
            // UnlockFps.increasedStoreVisitCountOnThisRond is cleared, however many times the
            // dialog is accepted.
            if (!UnlockFps.increasedStoreVisitCountOnThisRond)
            {
                UnlockFps.increasedStoreVisitCountOnThisRond = true;
                SaveManager.addToValue("ofs", 1);
            }
    
            // Opens the other game's store page through Application.OpenURL. The FPS mode stays
            // locked until the "fps" flag is saved.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvorio.smashtheschool");
        }
    }

    static void openAppStore(string _appID)
    {
        bool useNativeStuff = false;

        if (useNativeStuff && Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {
            string url = "http://itunes.apple.com/app/id" + _appID + "?mt=8";
            Application.OpenURL(url);
        }
    }

    private void confirmationNegative()
    {
        // Cancelling clears the pending selection without unlocking anything. The dialog's
        // handlers stay subscribed until clearOngoingConfirmationDialog runs.
        unconfirmed = null;
        unconfirmedMode = GameMode.Normal;
    }

}
