/*
 * Hides this wall each time it is enabled while the last room number is below two.
 */
using UnityEngine;

public class FixWideRoomStartWall : MonoBehaviour
{
    void OnEnable()
    {
        if (Room.lastRoomNumber < 2)
            this.gameObject.SetActive(false);
    }
}
