/*
 * Calling die raises the instance PropDying event; the handler that Awake adds to it then raises
 * the static PropDestroyed event with this prop, so one listener can follow every prop.
 */
using UnityEngine;

public class BaseProp : MonoBehaviour
{
    public delegate void PropDestroyedClassDispatcher(BaseProp prop);
    public static event PropDestroyedClassDispatcher PropDestroyed;

    public delegate void PropDyingDispatcher();
    public event PropDyingDispatcher PropDying;

    void Awake()
    {
        PropDying += OnPropDying;
    }

    public void die()
    {
        PropDying();
    }

    void OnPropDying()
    {
        PropDestroyed(this);
    }

    void OnDestroy()
    {
        PropDying -= OnPropDying;
    }
}
