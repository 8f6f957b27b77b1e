/*
 * On wake, moves the Rigidbody's centre of mass to a random point within a box centred on the
 * origin. For example, a maxVariationX of 2 gives an x between -1 and 1.
 */
using UnityEngine;

public class PropRandomCenterOfMass : MonoBehaviour
{
    [SerializeField]
    private float maxVariationY;

    [SerializeField]
    private float maxVariationX;

    [SerializeField]
    private float maxVariationZ;

    void Awake()
    {
        rigidbody.centerOfMass = new Vector3(Random.Range(-maxVariationX / 2, maxVariationX / 2), Random.Range(-maxVariationY / 2, maxVariationY / 2), Random.Range(-maxVariationZ / 2, maxVariationZ / 2));
    }
}
