using UnityEngine;

internal sealed class MeshShape : FixedColliderShape
{
    public MeshShape(Collider collider)
    {
        Transform root = GameObjectResolver.GetRoot(collider.transform);
        Bounds bounds = collider.bounds;
        SetBounds(bounds.extents * SHRINK, bounds.center - root.position);
    }
}
