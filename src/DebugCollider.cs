/*
 * Component whose gizmo hook draws nothing.
 */
using UnityEngine;

public sealed class DebugCollider : MonoBehaviour
{
    void OnDrawGizmos()
    {
    }
}
