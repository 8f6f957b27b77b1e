/*
 * Shows a short-lived gold label at the top of the screen: the room number when a new room is
 * entered, or a broken car part count written as current/max. It listens to game start and car
 * damage for its whole lifetime. On each game start it rebinds the per-game handlers by game mode:
 * normal mode follows rooms, pause, resume and exit, while car mode follows only exit. At most one
 * label exists, because each create call first destroys the previous one.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows room number for a while when new room is entered.
/// </summary>
public class RoomText : MonoBehaviour
{
    private T2DString roomUiText; 
    /// <summary>
    /// Last room reported, -1 until the first room event; it survives a pause so resume can show it
    /// again.
    /// </summary>
    private int lastRoom = -1;

    private void Awake()
    {
        GameModule.gameStarting += onEnterGame;
        CarHealth.carPartBroken += createCarText;
    }

    private void OnDestroy()
    {
        GameModule.gameStarting -= onEnterGame;
        CarHealth.carPartBroken -= createCarText;
    }

    private void onRoomChanged(int _room)
    {
        // Leaving room 0 for any other room always shows a label, even for room 1, which otherwise
        // gets none: 0 to 1 shows "Room 1", but 2 to 1 shows nothing.
        if (lastRoom == 0 && _room != 0)
        {
            lastRoom = _room;
            createText(_room);
            return;
        }

        lastRoom = _room;

        if (_room > 1)
        {
            createText(_room);
        }
    }

    /// <summary>
    /// Handles both pause and exit by fading the label out and removing it 0.25 seconds later.
    /// </summary>
    private void onGameEnded()
    {
        StopAllCoroutines();
        StartCoroutine(exitIngame());
    }

    private void onGameResume()
    {
        if (lastRoom > 1)
        {
            createText(lastRoom);
        }
    }

    private IEnumerator exitIngame()
    {
        if (roomUiText != null) 
        {
            roomUiText.fadeOut (0);
        }
        
        yield return new WaitForSeconds (0.25f);
        removeText ();
    }

    private void onEnterGame()
    {
        // Unsubscribing first keeps repeated game starts from adding the handlers twice.
        GameModule.gamePaused -= onGameEnded;
        GameModule.gameResumed -= onGameResume;
        GameModule.exitGame -= onGameEnded;
        Room.roomEnteredEvent -= onRoomChanged;

        if(Lantalin.gameMode == GameMode.Normal)
        {
            GameModule.gamePaused += onGameEnded;
            GameModule.gameResumed += onGameResume;
            GameModule.exitGame += onGameEnded;
            Room.roomEnteredEvent += onRoomChanged;
        }
        else if(Lantalin.gameMode == GameMode.Car)
        {
            GameModule.exitGame += onGameEnded;
        }
    }

    /// <summary>
    /// Creates the text.
    /// </summary>
    private void createCarText(int current, int max)
    {
        removeText();

        // Centred horizontally, 10 units below the top edge of the main orthographic camera's
        // view.
        Vector3 myPosition = new Vector3(0, Camera.main.orthographicSize - 10, 0);
        string text = current + "/" + max;
        
        roomUiText = T2DString.createString<T2DString>(text, myPosition, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Gold);
        roomUiText.bounceOnceFast(0);
    }

    /// <summary>
    /// Creates the text.
    /// </summary>
    private void createText(int _room)
    {
        removeText();

        Vector3 myPosition = new Vector3(0, Camera.main.orthographicSize - 10, 0);

        roomUiText = T2DString.createString<T2DString>("Room " + _room, myPosition, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Gold);
        roomUiText.slamInScreenSmall();
    }

    /// <summary>
    /// Removes the text.
    /// </summary>
    private void removeText()
    {
        T2D.safeDestroy<T2DString>(ref roomUiText);
    }
}
