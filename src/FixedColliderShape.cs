using UnityEngine;

internal abstract class FixedColliderShape : ColliderShape
{
    protected const float SHRINK = 0.95f;

    private Vector3 _extents;
    private Vector3 _center;

    public Vector3 Extents()
    {
        return _extents;
    }

    public Vector3 Center()
    {
        return _center;
    }

    protected void SetBounds(Vector3 extents, Vector3 center)
    {
        _extents = extents;
        _center = center;
    }
}
