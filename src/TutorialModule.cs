using UnityEngine;
using System.Collections;

// This module handles showing tutorial text when beginning a lesson and waiting for instructional events to complete.
public class TutorialModule : AbstractModule
{

	private const float TEXT_LIFETIME_DEFAULT = 2.5f; // Default time to show instructions.
	private const float TEXT_DELAY_AFTER_LESSON_TITLE = 3; // Delay for instruction text after showing the lesson title.
	private T2DString tutorialText; // Animated text to show the tutorial instruction with.
	private string previousInstruction; // To be able to continously show it again.
	
	private System.Action onStartTutorial;

	private Timer movementSubLessonTimer;
	
	// constructor
	public TutorialModule() : base() {}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void handleEvent (PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.EnterTutorial: // start lesson
			IntPEventObject enterTutorialParameters = (IntPEventObject)thisEvent;
			StartCoroutine(enterTutorial(enterTutorialParameters.m_int));
			break;
		case PEvent.TutorialDone:
			StartCoroutine(tutorialDone());
			break;
		case PEvent.EnterGame:
			// The counter is raised before it is read, so the very first game reads 1 and gets
			// lesson 1. Every later round goes straight to the countdown.
			SaveManager.addToValue("RoundCount", 1);
			int currentRound = SaveManager.loadValueInt("RoundCount");
			switch(currentRound)
			{
			case 1:
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.EnterTutorial, 1));
				break;	
			default:
				Lantalin.dispatchEvent(new PEventObject(PEvent.StartCountdown));
				break;	
			}
		break;
		case PEvent.ExitTutorial: 
			// Tutorial targeting is cleared here so that normal rounds do not inherit the lesson's
			// highlighted props.
			PropTutorialTargetable.clearTargets();
			dispatchDelayedEvent(1,new PEventObject(PEvent.StartCountdown));
			break;
		case PEvent.StartTutorial:
			if (onStartTutorial != null) { onStartTutorial(); } // Important! The tutorial is just started once it actually appears to the user, not each time the tutorial room is instantiated.
			onStartTutorial = null; // We do not want to use onStartTutorial again.
		break;
		}
	}
	
	/// <summary>
	/// Does nothing until an instruction has been set. The repeat always uses the default lifetime.
	/// </summary>
	private void repeatLastInstruction()
	{
		if (previousInstruction != null)
		{
			tweenTutorialText(previousInstruction, 0, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
		}
	}
	
	// Main method that dispatches all instructions based on parameter.
	// This method also sets the tutorial room specific things like the health of the door.
	private IEnumerator enterTutorial(int _tutorialNumber)
	{
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "CountdownTutorial")); // Play some different music for the tutorial
		yield return new WaitForSeconds(0.5f); // delay after background is visible
		
		// Tell the lesson number
		tweenTutorialText(Constants.TUTORIALTEXT[_tutorialNumber-1], 0, 1, FontColor.Gold, TEXT_LIFETIME_DEFAULT, null, false);
		
		// Tell the module has begun
		Vector3 subtitlePosition = new Vector3(0,60,0);
		// Lesson numbers are 1-based: the title above reads TUTORIALTEXT[n-1], so lesson 1 uses
		// index 0. The title is unmanaged, so this managed subtitle does not replace it and both
		// show together.
		tweenTutorialText("TUTORIAL", 0, 0.6f, FontColor.Silver,TEXT_LIFETIME_DEFAULT, subtitlePosition);
		
		// Get the door of the tutorial room
		Room room = Room.getLatestRoom ();
		// The latest room must be the tutorial room and hold a NextRoomDoor. If it has none, door
		// is null and the next line throws.
		NextRoomDoor door = room.GetComponentInChildren<NextRoomDoor>();
		PropHealth doorHealth = door.GetComponent<PropHealth>();
		
		doorHealth.setHealth(50);
		// The door stays invulnerable until the desk tasks finish, so the player cannot break it
		// early and skip the lessons.
		doorHealth.setInvulrable(true);
		
		// attach listener to global door event so that we can signal the tutorial completion
		NextRoomDoor.doorBroken -= signalTutorialCompletion;
		// Removing before adding keeps a single subscription if a lesson is entered again.
		// Removing a handler that is not attached is a no-op.
		NextRoomDoor.doorBroken += signalTutorialCompletion;
		
		switch(_tutorialNumber)
		{
		case 1:
			// Only lesson 1 assigns steps. They run on StartTutorial, not here, so player setup
			// waits until the room is actually shown.
			onStartTutorial = delegate() {
				Player player = GameModule.instance.players[0];

				// Teach walking
				player.controllerGroup.lockAttack();
				// Attack stays locked so that walking is taught alone. onMovementLearned unlocks
				// it.
				player.controllerGroup.attentionMove();
				
				PlayerMovement movement = player.character.GetComponent<PlayerMovement>();
				// Avoid duplicating listeners.
				movement.stopMovingEvent -= onMovementLearned;
				// The walk step ends either when the player stops moving or 2 s after the first
				// move, whichever comes first.
				movement.stopMovingEvent += onMovementLearned;
				movement.startMovingEvent -= timeoutMovementSubLesson;
				movement.startMovingEvent += timeoutMovementSubLesson;
				
				previousInstruction = "WALK";
				tweenTutorialText(previousInstruction,0, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
				
				Timer.doThisAndSelfDestruct(0.5f, () => { } );
			}; 
			break;
		}

    }
	
	/// <summary>
	/// This unsubscribes itself, so only the first move starts the 2 s timer that completes the
	/// walk step.
	/// </summary>
	void timeoutMovementSubLesson()
	{
		Player player = GameModule.instance.players[0]; 
		PlayerMovement movement = player.character.GetComponent<PlayerMovement>();
		movement.startMovingEvent -= timeoutMovementSubLesson;

		GameObject timerObject = new GameObject("TutorialTimer");
		movementSubLessonTimer = timerObject.AddComponent<Timer>();
		movementSubLessonTimer.setTimer(2f, onMovementLearned);
	}

	void onMovementLearned()
	{
		// This expects timeoutMovementSubLesson to have created the timer already. Resetting and
		// destroying it keeps a pending timeout from running this step a second time after a stop.
		movementSubLessonTimer.resetClear();
		Destroy (movementSubLessonTimer.gameObject);

		Player player = GameModule.instance.players[0];
		player.controllerGroup.unlockAttack();
		player.controllerGroup.attentionAttack();
		
		PlayerMovement movement = player.character.GetComponent<PlayerMovement>();
		// Both movement hooks are dropped so that further walking cannot re-run this step and show
		// SMASH again.
		movement.startMovingEvent -= timeoutMovementSubLesson;
		movement.stopMovingEvent -= onMovementLearned;
		
		PlayerCharacter character = player.character.GetComponent<PlayerCharacter>();
		character.attackEvent -= onAttackLearned;
		// Remove-then-add keeps the attack hook single.
		character.attackEvent += onAttackLearned;
		
		previousInstruction = "SMASH";
		tweenTutorialText(previousInstruction,0, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
	}
	
	/// <summary>
	/// The first attack ends the attack step. Monitor and FileCabinet become targets, and the desk
	/// task's completion leads to the door step.
	/// </summary>
	void onAttackLearned()
	{
		Player player = GameModule.instance.players[0];
		player.controllerGroup.hideAttack();
		PlayerCharacter character = player.character.GetComponent<PlayerCharacter>();
		character.attackEvent -= onAttackLearned;
		
		PropTutorialTargetable.setTargeting(PropType.Monitor);
		PropTutorialTargetable.setTargeting(PropType.FileCabinet);
		
		// The desk task component lives on this module's GameObject. Its completion event unlocks
		// the door step.
		ITutorial tutorialSmash = gameObject.AddComponent<TutorialSmashDesk>();
		tutorialSmash.taskCompletedEvent += onAllTasksCompleteSetDoorAsTarget;
		
		previousInstruction = "SMASH YOUR WORKSPACE";
		tweenTutorialText(previousInstruction,0, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
	}
	
	void onAllTasksCompleteSetFireExtinguisherAsTarget()
	{
		BaseProp.PropDestroyed -= checkIfFireExtinguisherDestroyed;
		BaseProp.PropDestroyed += checkIfFireExtinguisherDestroyed;
		
		PropTutorialTargetable.setTargeting(PropType.FireExtinguisher);
		
		previousInstruction = "SMASH THE\nFIRE EXTINGUISHER";
		tweenTutorialText(previousInstruction,0.75f, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
	}
	
	/// <summary>
	/// Every destroyed prop is expected to carry a PropTypeComponent. Other prop types are ignored,
	/// and the first extinguisher unsubscribes this handler and reopens the door.
	/// </summary>
	void checkIfFireExtinguisherDestroyed(BaseProp _prop)
	{
		PropTypeComponent thisProp = _prop.GetComponent<PropTypeComponent>();
		if (thisProp.myType == PropType.FireExtinguisher)
		{
			BaseProp.PropDestroyed -= checkIfFireExtinguisherDestroyed;
			
			// Re-activate the door
			Room room = Room.getLatestRoom ();
			NextRoomDoor door = room.GetComponentInChildren<NextRoomDoor>();
			PropHealth doorHealth = door.GetComponent<PropHealth>();
			doorHealth.setInvulrable(false);
		}
	}
	
	// Final instruction after the desk tasks are complete.
	void onAllTasksCompleteSetDoorAsTarget()
	{
		// In this step the door is targeted as a DestroyableWall.
		PropTutorialTargetable.setTargeting(PropType.DestroyableWall);
		
		// Enable the door, make it targetable
		Room room = Room.getLatestRoom ();
		NextRoomDoor door = room.GetComponentInChildren<NextRoomDoor>();
		PropHealth doorHealth = door.GetComponent<PropHealth>();
		// This lifts the invulnerability set in enterTutorial, so the door can break, raise
		// doorBroken and end the lesson.
		doorHealth.setInvulrable(false);

		// Another instruction since this is a major change
		previousInstruction = "SMASH THE DOOR";
		tweenTutorialText(previousInstruction,0.75f, 1, FontColor.Silver, TEXT_LIFETIME_DEFAULT);
	}
	
	// When the door breaks, we signal the tutorial is over.
	void signalTutorialCompletion(NextRoomDoor _unusedDoorParameter)
	{
		// This is one-shot: it unsubscribes first, so a later broken door does not send
		// TutorialDone again.
		NextRoomDoor.doorBroken -= signalTutorialCompletion;
		Lantalin.dispatchEvent(new PEventObject(PEvent.TutorialDone));
	}

	// Shows the lesson completed text for a moment and then exits the tutorial.
	private IEnumerator tutorialDone()
	{
		float delay = 1.1f;
		float lifetime = 1.3f;
		tweenTutorialText("LESSON COMPLETED", delay, 1, FontColor.Gold, lifetime);

		// The wait counts from this call, not from when the text appears. ExitTutorial is sent
		// after 1.3 + 0.3 = 1.6 s, while the text shows from 1.1 s until about 2.4 s.
		yield return new WaitForSeconds(lifetime + 0.3f);

		Lantalin.dispatchEvent(new PEventObject(PEvent.ExitTutorial));
	}

	/**
		Tween the tutorial text, using a tweening effect
	 	* @param _text The text
	 	* @param _delayBefore The delay before showing the text
	 	* @param _size The size relative to original size
	 	* @param _color The FontColor
	 	* @param _lifeTime The amount of time for which the text should remain visible.
	 	* @param _position The optional position
	 	* @param _isManagedTextInstance If true, the text replaces the previously shown managed tutorial text. When false, the text is independent of it.
	 */
	private void tweenTutorialText(string _text, float _delayBefore=0, float _size=1, FontColor _color=FontColor.White, float _lifeTime = TEXT_LIFETIME_DEFAULT, Vector3? _position=null, bool _isManagedTextInstance = true)
	{
		StartCoroutine(tweenTutorialTextCoroutine(_text, _delayBefore, _size, _color, _lifeTime, _position, _isManagedTextInstance));
	}
	
	private IEnumerator tweenTutorialTextCoroutine(string _text, float _delayBefore=0, float _size=1, FontColor _color=FontColor.White, float _lifeTime = TEXT_LIFETIME_DEFAULT, Vector3? _position=null, bool _isManagedTextInstance = true)
	{
		yield return new WaitForSeconds(_delayBefore);
		
		if (!_position.HasValue) { _position = Vector3.zero; } // Default position is the center.
		Vector3 position = _position.Value;
		
		// Only one managed text exists at a time: a new instruction destroys the old one first.
		// Unmanaged texts, like the lesson title, remove themselves after their lifetime.
		if (_isManagedTextInstance) // Replace the previous managed text.
		{
			T2D.safeDestroy(ref tutorialText);
			tutorialText = T2DString.createString(_text, position, _size, FAlign.CENTER, FAlign.CENTER, _color);
			tutorialText.tweenAnnouncementAndRemoval(position, _lifeTime);
		}
		else // Close and set free.
		{
			T2DString unmanagedTextInstance = T2DString.createString(_text, position, _size, FAlign.CENTER, FAlign.CENTER, _color);
			unmanagedTextInstance.tweenAnnouncementAndRemoval(position, _lifeTime);		
		}
	}
}
