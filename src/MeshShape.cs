using UnityEngine;

internal sealed class MeshShape : ColliderShape
{
    private const float SHRINK = 0.95f;

    private readonly Vector3 _extents;
    private readonly Vector3 _center;

    public MeshShape(Collider collider)
    {
        Transform root = GameObjectResolver.GetRoot(collider.transform);
        Bounds bounds = collider.bounds;
        _extents = bounds.extents * SHRINK;
        _center = bounds.center - root.position;
    }

    public Vector3 Extents()
    {
        return _extents;
    }

    public Vector3 Center()
    {
        return _center;
    }
}
