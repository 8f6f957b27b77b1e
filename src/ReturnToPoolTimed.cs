/*
 * Returns this object to the break pool returnTime seconds after each enable, 15 by default.
 * Disabling or destroying the object cancels the pending return.
 */
using UnityEngine;
using System.Collections;

public class ReturnToPoolTimed : MonoBehaviour {

    public float returnTime = 15;
    public void OnEnable() {
        // Restarting on each enable gives a reused pooled object a full, fresh timer.
        StopAllCoroutines();
        StartCoroutine(returnToPool());
    }

    public void OnDisable() {
        StopAllCoroutines();
    }

    public void OnDestroy() {
        StopAllCoroutines();
    }

    IEnumerator returnToPool() {
        yield return new WaitForSeconds(returnTime);
        PropBreakPool.returnToPool(gameObject);
    }

}
