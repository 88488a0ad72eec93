/*
 * Marks this object's position in the editor with a half-unit wire sphere.
 */
using UnityEngine;

public class PiecePlace : MonoBehaviour
{
    void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }
}
