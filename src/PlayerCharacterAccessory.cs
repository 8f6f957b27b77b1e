/*
 * Exposes a single public head object reference, assignable on the component.
 */
using UnityEngine;

public class PlayerCharacterAccessory : MonoBehaviour
{
    public GameObject headObject;
}
