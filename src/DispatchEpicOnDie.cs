/*
 * Broadcasts an epic-effect event each time die is called on this object.
 */
using UnityEngine;

public class DispatchEpicOnDie : MonoBehaviour {

	public void die () {
		Lantalin.dispatchEvent(new PEventObject(PEvent.EpicEffect));
	}
}
