using UnityEngine;

/* PlayerSpawnPoint tells the level where to place player in.*/
public class PlayerSpawnPoint : MonoBehaviour 
{
}
