/*
 * On wake, sets the Rigidbody's centre of mass to a local offset set in the inspector.
 */
using UnityEngine;

public class PropCenterOfMass : MonoBehaviour
{
    [SerializeField]
    Vector3 centerOfMass;

    void Awake()
    {
        rigidbody.centerOfMass = centerOfMass;
    }
}
