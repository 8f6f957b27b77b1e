/*
 * Manages one player's spawned character and on-screen controller group. createCharacter spawns
 * the character in the latest room, and createController picks a layout slot and binds the
 * controller to that character, so the two are linked only when createController runs after
 * createCharacter. The destroy methods release each object and clear its reference, and the health
 * methods switch invulnerability through a broadcast message.
 */
using UnityEngine;
using System;

public class Player
{
    public Boolean plays;
    public ControllerGroup controllerGroup;
    public GameObject keyboardController;
    public GameObject character;
    public Int32 playerIndex = -1;
    public EntityTransform controllerTransform = PlayingStateUILayout.ControllerGroupTransformsIpad[0];

    public void createCharacter ()
    {
		plays = true;

        Transform startPosition = null;
        // Only the latest room is searched: a child PlayerSpawnPoint wins, and otherwise the
        // position of the room's PowerupSpawner is used as the start.
        Room room = Room.getLatestRoom ();
        PlayerSpawnPoint spawnPoint = room.gameObject.GetComponentInChildren < PlayerSpawnPoint > ();

        if ( spawnPoint != null )
            startPosition = spawnPoint.transform;

        if ( startPosition == null )
        {
            PowerupSpawner powerupSpawner = room.gameObject.GetComponentInChildren<PowerupSpawner> ();
            startPosition = powerupSpawner.transform;
        }

        GameObject characterPrefab = (GameObject)Resources.Load ( "Characters/PlayerCharacter" );
		// The character is placed at the start point and rotated to face world left (negative x).
		character = (GameObject)GameObject.Instantiate( characterPrefab, startPosition.position, Quaternion.LookRotation( Vector3.left ) );
		character.name = "Character" + playerIndex;
    }

    public void destroyCharacter ()
    {
        if ( character == null )
            return;

        GameObject.Destroy ( character );
        character = null;
    }
	
	public void createController()
	{
		// Returning early makes a second call keep the existing group instead of building another.
		if ( controllerGroup != null )
			return;  
		
        EntityTransform controllerTransform;

        // A screen scale factor below 1 selects the iPhone layout table, and otherwise the iPad
        // one. The slot is playerIndex + playerCount - 1, so index 0 with one player uses slot 0,
        // and index 1 with two players uses slot 2.
        if ( Lantalin.screenScaleFactor < 1.0)
            controllerTransform = PlayingStateUILayout.ControllerGroupTransformsIphone [playerIndex + GameModule.instance.playerCount - 1];
        else
		    controllerTransform = PlayingStateUILayout.ControllerGroupTransformsIpad [playerIndex + GameModule.instance.playerCount - 1];

        controllerGroup = new ControllerGroup ( controllerTransform, true );

        Vector3 movePosition = PlayingStateUILayout.controllerMovePositionSingleIpad;
        Vector3 attackPosition = PlayingStateUILayout.controllerAttackPositionSingleIpad;

        controllerGroup.setRelativePositions (movePosition, attackPosition);

        if( controllerGroup != null && character != null )
		{
            controllerGroup.character = character.GetComponent<PlayerCharacter>();
            character.SendMessage( "setController", controllerGroup, SendMessageOptions.DontRequireReceiver );
            createKeyboardController();
        }
    }

    public void createKeyboardController()
    {
    }
	
	public void destroyController()
	{
		if ( controllerGroup == null )
			return;

        controllerGroup.disableController();
		controllerGroup = null;

        if ( keyboardController != null )
            GameObject.Destroy( keyboardController );
	}

	public void activateHealth () 
	{
        if ( character == null )
            return;

        character.BroadcastMessage ( "setInvulrable", false, SendMessageOptions.DontRequireReceiver );
	}
	
	public void deactivateHealth () 
	{
        if ( character == null )
            return;

        character.BroadcastMessage("setInvulrable", true, SendMessageOptions.DontRequireReceiver );
	}
}
