/*
 * Repeats the "minigun-shoot1" sound every 0.1 s while a shoot loop runs. A second start during a
 * loop is ignored, and endShootLoop stops the loop at once.
 */
using UnityEngine;
using System.Collections;

public class CustomMinigunAudioLoopper : MonoBehaviour
{
    private bool isPlaying;
    private float ratio = 0.1f;
    public void startShootLoop()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            StartCoroutine(shootLoop());
        }
    }

    public void endShootLoop()
    {
        isPlaying = false;
        StopAllCoroutines();
    }
    
    IEnumerator shootLoop()
    {
        while (isPlaying)
        {
            AudioController.Play("minigun-shoot1");
            yield return new WaitForSeconds(ratio);
        }
    }
}
