/*
 * Keeps the linked trail renderer from emitting at start and lets other code switch emission on or
 * off.
 */
using UnityEngine;

public class ToggleTrailRenderer : MonoBehaviour
{
    public TimedTrailRenderer trailRenderer;
    // Use this for initialization
    void Start()
    {
        trailRenderer.emit = false;
    }

    public void toggleTrailRenderer(bool _enable)
    {
        trailRenderer.emit = _enable;
    }
}
