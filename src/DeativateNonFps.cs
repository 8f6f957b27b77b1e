/*
 * When this object wakes, it hides whichever of the two assigned objects doesn't match the view
 * mode: the non-first-person object in fps mode, and the fps object otherwise.
 */
using UnityEngine;

public class DeativateNonFps : MonoBehaviour
{
    [SerializeField]
    private Transform fps;

    [SerializeField]
    private Transform nonFps;

    private void Awake()
    {
        if (GameModule.fpsMode)
        {
            DeactivateObjects(nonFps);
        }
        else
        {
            DeactivateObjects(fps);
        }
    }

    private void DeactivateObjects(Transform t)
    {
        t.gameObject.SetActive(false);
    }
}
