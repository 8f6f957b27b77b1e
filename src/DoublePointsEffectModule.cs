/*
 * Shows a "LightningDrip" effect near the top centre of the screen while double points are active.
 * The effect is created on DoublePointsStarted and destroyed on DoublePointsEnded.
 */
using UnityEngine;

public class DoublePointsEffectModule : AbstractModule {

    private Vector3 relativePos;
    private ParticleSystem particles;
    private GameObject effectObject;
    private GameObject effectObjectPrefab;

    private Timer timer;
    
    void Start()
    {
        // Half the screen height in UI units is the top edge; the effect sits 100 below it,
        // centred horizontally.
        relativePos = new Vector3(0, Screen.height * 0.5f * Lantalin.screenInverseScaleFactor - 100, 0);
    }

    public override void handleEvent ( PEventObject thisEvent ) 
    {
        switch (thisEvent.m_event) 
        {
            case PEvent.DoublePointsStarted:
                ShowEffect();
                break;

            case PEvent.DoublePointsEnded:
                DestroyEffect();
                break;
        }
    }
    
    private void ShowEffect()
    {
        // A second start before an end replaces the effect, so the end leaves none behind.
        DestroyEffect();
        effectObject = T3D.instantiate("LightningDrip", relativePos, Quaternion.identity);
    }
    
    private void DestroyEffect()
    {
        Destroy(effectObject);
    }
    
    private void OnLevelEnd()
    {
        StopAllCoroutines();
    }
}
