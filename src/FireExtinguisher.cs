/*
 * Killable item audio that sets its placement ID in Awake, before the base Start checks it.
 */
using UnityEngine;

public class FireExtinguisher : AppingtonItemAudioKillable{
    private void Awake() {
        appingtonPlacementID = "7";
    }
}
