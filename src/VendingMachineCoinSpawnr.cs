/*
 * While targetTransform is more than minMagnitude above this object, it emits pooled coins at most
 * once per minDelay. It removes itself once a random cap is passed.
 */
using UnityEngine;

public class VendingMachineCoinSpawnr : MonoBehaviour {

    int maxCount;
    int count;

    [SerializeField]
    Transform targetTransform;

    float lastSpawnded;
    public static float minDelay = 0.02f;

    float minMagnitude = 0.3f;

    void Awake()
    {
        // The cap is between 200 and 1999. The spawner is destroyed after maxCount + 1 coins.
        maxCount = Random.Range(200, 2000);
    }

    void Update()
    {
        if (targetTransform.position.y - transform.position.y > minMagnitude)
        {

            // lastSpawnded starts at zero, so the first coin appears once Time.time passes
            // minDelay.
            if (lastSpawnded + minDelay < Time.time)
            {
                lastSpawnded = Time.time;
                GameObject coin = PropBreakPool.borrow(PropBreakEffect.coinBreak, transform.position, Quaternion.identity);

                coin.rigidbody.AddForce(this.transform.forward * Random.Range(5, 30), ForceMode.Impulse);

                Vector3 p = this.transform.InverseTransformDirection(Random.onUnitSphere * 1);

                coin.rigidbody.AddTorque(p * Random.Range(100, 400), ForceMode.Acceleration);

                ++count;
            }
            if (count > maxCount) Destroy(this);
        }

        // The spawner turns 200 degrees per second every frame, so each coin's forward push points
        // a different way.
        this.transform.Rotate(Vector3.up, Time.deltaTime * 200);
    }

}
