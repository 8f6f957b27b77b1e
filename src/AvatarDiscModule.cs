/*
 * Shows the main-menu avatar disc with its side wings and, once at least one round has been
 * played, leaderboard and achievement buttons, and tears them down on leaving the menu. Creation
 * and teardown run as timed coroutines. Any StopAllCoroutines call, on exit or when a screen drag
 * starts, cancels pending wings, button creation and bounce hints. A pending fanfare keeps new
 * buttons disabled until FanfareOver. The saved round count decides the disc's target state, its
 * touch area, whether buttons exist and whether they bounce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarDiscModule : AbstractModule
{
	private T2DDiscButton avatarDisc;

    private T2DEventButton leaderboardsButton;
    private T2DEventButton achievementsButton;

	private T2DSprite discWingLeft;
	private T2DSprite discWingRight;
	
	/// <summary>
	/// Set by PrepareFanfare and cleared on leaving the menu; it blocks the bounce hint on menu
	/// entry and makes newly created buttons start disabled.
	/// </summary>
	private bool expectingFanfare;
	
	public AvatarDiscModule()
	{
		
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
			case PEvent.EnterMenu:
			case PEvent.CloseRewardLottery:
		
				showDisc();
				
				StartCoroutine(showWings());
				
				// The two unbraced ifs act as one: the bounce hint runs on menu entry only when no
				// fanfare is expected and exactly two rounds have been played.
				if (!expectingFanfare)
				if (SaveManager.loadValueInt("RoundCount") == 2)
				{		
					StartCoroutine(bounceScreenButtons());
				}
				
				// The back button may quit only when no ad exists.
				if(!AdServiceAppingtonTest.adExists) {
					QuitConfirmation.enableQuittingWithBackButton();
        		}
		        break;
			case PEvent.ExitMenu:
			case PEvent.OpenCoinGuyAdvert:
		
		        QuitConfirmation.disableQuittingWithBackButton();
		
				expectingFanfare = false;
		
				// Stopping coroutines first cancels a pending showWings or bounce that would
				// otherwise recreate or animate buttons that hide is removing.
				StopAllCoroutines();
				StartCoroutine(hide());					
		        break;
		
			case PEvent.FanfareOver:
			disableButtons(false);
			
				if(SaveManager.loadValueInt("RoundCount") == 2)
				{
					StartCoroutine(bounceScreenButtons());
				}
				break;
				
			case PEvent.PrepareFanfare:
				expectingFanfare = true;
				break;
				
			case PEvent.ScreenDragStarted:
				StopAllCoroutines();
				disableButtons(true);
				break;
			
			case PEvent.ScreenSwitched:
				
				IntPEventObject e = (IntPEventObject)thisEvent;
				
				// Buttons are re-enabled only when the screen settles on index 0; other screens
				// leave them disabled from the drag.
				if (e.m_int == 0) 
					disableButtons(false);
				
				break;
		}
	}
	
	private void showDisc() {
		
		// The disc is created only when absent; hide destroys it at the end, so each menu entry
		// after a completed hide builds a new one.
		if (avatarDisc == null) {

			avatarDisc = gameObject.AddComponent<T2DDiscButton>();
			avatarDisc.createEntity(new Vector3(0, -50f, 0));
			
			// Before the first round, a 3000 by 3000 touch area and the Game state make the disc
			// act as the start button; after that it leads to Shop.
			if(SaveManager.loadValueInt("RoundCount") < 1)
				avatarDisc.setTouchRectangleSize(new Vector2(3000f, 3000f));
			
			avatarDisc.tweenInBounce();
			avatarDisc.setStateTo((SaveManager.loadValueInt("RoundCount") >= 1) ? LantalinState.Shop : LantalinState.Game);
		}
	}
	
	private void disableButtons(bool _disabled)
    {
		// Before the first round no buttons are ever created, so this returns early.
		if (SaveManager.loadValueInt("RoundCount") < 1)
			return;
		
		if (leaderboardsButton != null)
		{
			leaderboardsButton.setDisabled(_disabled);
		}
		
		if (achievementsButton != null)
		{
			achievementsButton.setDisabled(_disabled);
		}
	}

	private IEnumerator showWings() {
		
		yield return new WaitForSeconds(0.25f);

        // Old wings are destroyed before new ones are made, so repeated menu entries never leave
        // duplicate sprites.
        T2D.safeDestroy(ref discWingLeft);
        T2D.safeDestroy(ref discWingRight);

        discWingLeft = T2D.createSprite(T2DSpriteFrames.getFrame((int)T2DSpriteFramesID.DiscWingLeft), new Vector3(-270, 0-34, 0));
        discWingLeft.tweenInPosition();

        discWingRight = T2D.createSprite(T2DSpriteFrames.getFrame((int)T2DSpriteFramesID.DiscWingRight), new Vector3(285, 0 -34, 0));
        discWingRight.tweenInPosition();
        
        // Wings appear 0.25 s after entry and, from the first completed round on, the buttons
        // appear 0.25 s later.
        if (SaveManager.loadValueInt("RoundCount") < 1)
			yield break;
        
        yield return new WaitForSeconds(0.25f);
        
        createAchievementsButton();
        createLeaderboardsButton();
        
    }
	
	/// <summary>
	/// Bounces both buttons twice, one second apart, after the delay; nothing happens unless both
	/// exist.
	/// </summary>
	private IEnumerator bounceScreenButtons(float _delay = 2f)
	{
		yield return new WaitForSeconds(_delay);
		
		if(leaderboardsButton != null && achievementsButton != null)
		{
			leaderboardsButton.Bounce();
			achievementsButton.Bounce();
			yield return new WaitForSeconds(1f);
			leaderboardsButton.Bounce();
			achievementsButton.Bounce();
		}
	}
	
    /// <summary>
    /// Staggered teardown: buttons go at once while the disc tweens out. Wings tween out after 0.1
    /// s and are destroyed 0.1 s later. The disc is destroyed 0.05 s after that, about 0.25 s in
    /// total.
    /// </summary>
    private IEnumerator hide()
    {
        T2D.safeDestroy(ref leaderboardsButton);
        T2D.safeDestroy(ref achievementsButton);
        
        if(avatarDisc != null)
        {
        	avatarDisc.tweenOutBounce();
        }
        
        yield return new WaitForSeconds(0.1f);
        
        if (discWingLeft != null)
        	discWingLeft.tweenOutPosition();

        if (discWingRight != null)
        	discWingRight.tweenOutPosition();  
        
        yield return new WaitForSeconds(0.1f);
        
        T2D.safeDestroy(ref discWingLeft);
        T2D.safeDestroy(ref discWingRight);

		yield return new WaitForSeconds(0.05f);

		T2D.safeDestroy(ref avatarDisc);
    }
	
    private void createLeaderboardsButton()
    {
		if (leaderboardsButton == null) {
	        leaderboardsButton = gameObject.AddComponent<T2DEventButton>();
	        leaderboardsButton.setEvent(new PEventObject(PEvent.LeaderboardsScreenButtonPress));
	        leaderboardsButton.setEntity(T2DSpriteFrames.getFrame((int)T2DSpriteFramesID.LeaderboardIcon1));
	        leaderboardsButton.setPosition(new Vector3(0-335f, 60f-0.5f, 0));
	        leaderboardsButton.tweenIn();
	        // A button created while a fanfare is pending starts disabled; FanfareOver enables it
	        // through disableButtons(false).
	        leaderboardsButton.setDisabled(expectingFanfare);
		}
    }
    
    
    
    private void createAchievementsButton()
    {
        if(achievementsButton == null)
        {
	        achievementsButton = gameObject.AddComponent<T2DEventButton>();
	        achievementsButton.setEvent(new PEventObject(PEvent.AchievementsScreenButtonPress));
	        achievementsButton.setEntity(T2DSpriteFrames.getFrame((int)T2DSpriteFramesID.AchievementIcon1));
	        achievementsButton.setPosition(new Vector3(312, 87f, 0));
	        achievementsButton.tweenIn();
	        achievementsButton.setDisabled(expectingFanfare);
        }
    }
}
