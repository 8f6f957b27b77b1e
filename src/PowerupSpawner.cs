/*
 * When power-ups are enabled, a spawner placed under a Room drops one power-up in each room whose
 * number is a nonzero multiple of three. Prefabs come from a static shuffle bag that loads from
 * Resources on first use and reloads whenever diamondsEnabled is set. The spawned item is parented
 * to the room.
 */
using UnityEngine;

public class PowerupSpawner : MonoBehaviour
{
	private int myRoomNumber;

    private static ShuffleBag<GameObject> powerupObjects = null;

	private static bool m_diamondsEnabled = false;
	public static bool diamondsEnabled
	{
		get { return m_diamondsEnabled; }
		set
		{
			m_diamondsEnabled = value;
			LoadObjects ();
		}
	}

	public static bool powerupsEnabled = false;

	// Start is called after the room has made sure we're a child below
	protected virtual void Start () 
	{
		if (!powerupsEnabled)
		{
            return;
		}

		//Find room for our room number
		Room parent = transform.parent.GetComponent<Room>();
		// A spawner with no Room parent logs a warning and spawns nothing.
		if (parent == null)
		{
			Debug.LogWarning("I hope you're designing a room, 'cause this must not happen during play.");
			return;
		}
		
		myRoomNumber = parent.roomNumber;
		
		//Lazy initialization of objects from resources
		if(powerupObjects == null)
		{
			LoadObjects();
		}

	    if(isPowerupRoom())
	    {
			setPowerUp();
	    }
	}

    private static void LoadObjects()
    {
        // Each load replaces the whole bag, so repeated loads never duplicate entries.
        powerupObjects = null;
        
        powerupObjects = new ShuffleBag<GameObject>(5); 
        
        powerupObjects.Add((GameObject)Resources.Load("Collectables/Disco"), 1);
        powerupObjects.Add((GameObject)Resources.Load("Collectables/SizeMultiplier"), 1);
        powerupObjects.Add((GameObject)Resources.Load("Collectables/Watch"), 1);
        powerupObjects.Add((GameObject)Resources.Load("Collectables/CoffeePot"), 1);
    }
	
	private bool isPowerupRoom() 
	{
		// Rooms 3, 6 and 9 qualify; rooms 0, 4 and 5 do not.
		if (myRoomNumber % 3 == 0 && myRoomNumber != 0 )  { return true; }
		return false;
	}

	private void setPowerUp() 
	{
		dropItem ();
	}

	protected void dropItem()
	{
		GameObject powerUpObject = (GameObject) Instantiate(powerupObjects.getNext(), transform.position, Quaternion.identity);

		// Parenting to the room, not the spawner, places the item alongside the spawner in the
		// room's hierarchy.
		powerUpObject.transform.parent = transform.parent;
	}
}
