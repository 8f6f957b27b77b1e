/*
 * Empty component with no members; only its presence on a GameObject can carry meaning.
 */
using UnityEngine;

public class FireExtinguisherSpawnPoint : MonoBehaviour {
}
