using UnityEngine;

internal sealed class BoxShape : ColliderShape
{
    private const float SHRINK = 0.95f;

    private readonly Vector3 _extents;
    private readonly Vector3 _center;

    public BoxShape(Collider collider)
    {
        BoxCollider box = (BoxCollider)collider;
        Transform transform = collider.transform;
        Transform root = GameObjectResolver.GetRoot(transform);
        Vector3 scale = transform.lossyScale;
        Vector3 halfSize = transform.rotation * (Vector3.Scale(box.size, scale) * (0.5f * SHRINK));
        _extents = new Vector3(Mathf.Abs(halfSize.x), Mathf.Abs(halfSize.y), Mathf.Abs(halfSize.z));
        _center = transform.position - root.position + transform.rotation * Vector3.Scale(box.center, scale);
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
