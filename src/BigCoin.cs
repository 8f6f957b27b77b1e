/*
 * Collectable item audio that sets and logs its placement ID in Awake, before the base Start
 * checks it.
 */
using UnityEngine;

public class BigCoin : AppingtonItemAudioCollectable{
    private void Awake() {
        appingtonPlacementID = "6";
        Debug.Log("appingtonPlacementID set "+appingtonPlacementID);
    }
}
