/*
 * Pairs a box collider with its owning CubeTile, and caches the collider's GameObject when the
 * entry is constructed.
 */
using UnityEngine;

internal struct ColliderEntry
{
    public GameObject gameObject;
    public CubeTile ownerHandle;
    public BoxCollider machineBoxCollider;

    public ColliderEntry(CubeTile handle, BoxCollider boxCollider)
    {
        gameObject = boxCollider.gameObject;
        ownerHandle = handle;
        machineBoxCollider = boxCollider;
    }
}
