/*
 * Collectable item audio that sets its placement ID in Awake, before the base Start checks it.
 */
using UnityEngine;

public class DiscoBall : AppingtonItemAudioCollectable{
    private void Awake() {
        appingtonPlacementID = "8";
    }
}
