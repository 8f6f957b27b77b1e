/*
 * Item audio variant whose overrides only defer to the base; die forwards to
 * markAsConversionComplete.
 */
using UnityEngine;


public abstract class AppingtonItemAudioKillable : AppingtonItemAudio {

    protected override void OnDestroy() {
        base.OnDestroy();
    }
    
    protected override void onActivate() {
        base.onActivate();
    }
    
    private void die() {
        markAsConversionComplete();
    }
}
