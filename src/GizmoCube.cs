/*
 * While selected in the editor, draws a cube gizmo sized by the local scale.
 */
using UnityEngine;

public class GizmoCube : MonoBehaviour {

    public Color color;

    void OnDrawGizmosSelected() {

        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
    }
}
