/*
 * Moves the object in a straight line from a start point to an end point over a set time, then
 * hides it when it reaches the end or enters any trigger.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private Vector3 startPoint;
    private Vector3 endPoint;
    private float targetTime;
    private float currentTime;

    void Update()
    {
        currentTime += Time.deltaTime;

        // Lerp clamps the fraction at 1, so past targetTime the object rests on endPoint while the
        // next check hides it.
        transform.position = Vector3.Lerp(startPoint, endPoint, currentTime / targetTime);
        if (currentTime > targetTime) { this.OnTriggerEnter(null); }
    }

    public void shoot(Vector3 _from, Vector3 _to, float time)
    {
        // A time of zero or less changes nothing, which also keeps Update from dividing by zero.
        if (time > 0)
        {
            transform.position = _from;
            transform.LookAt(_to);
            startPoint = _from;
            endPoint = _to;
            currentTime = 0;
            targetTime = time;
            gameObject.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        gameObject.SetActive(false);
    }
}
