/*
 * Base MonoBehaviour for modules. Subclasses override handleEvent, and dispatchDelayedEvent sends
 * an event through Lantalin after a delay. Stopping all coroutines on destroy cancels any pending
 * delayed event before the module is removed from Lantalin.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Base for modules registered with Lantalin; removing one unregisters it.
/// </summary>
public class AbstractModule : MonoBehaviour 
{
	public virtual void Awake()
	{
	}

	public virtual void OnDestroy()
	{
		StopAllCoroutines();
		Lantalin.instance.removeModule(this);
	}

	protected virtual void dispatchDelayedEvent(float _delay, PEventObject _eventObject)
	{
		StartCoroutine((dispatchDelayedEventCoroutine(_delay, _eventObject)));
	}

	protected virtual IEnumerator dispatchDelayedEventCoroutine(float _delay, PEventObject _eventObject)
	{
		yield return new WaitForSeconds(_delay);
		Lantalin.dispatchEvent(_eventObject);
	}

	public virtual void handleEvent(PEventObject thisEvent)
	{

	}
}
