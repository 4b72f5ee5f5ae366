using UnityEngine;

internal sealed class SphereShape : ColliderShape
{
    private const float SHRINK = 0.95f;

    private readonly Vector3 _extents;
    private readonly Vector3 _center;

    public SphereShape(Collider collider)
    {
        SphereCollider sphere = (SphereCollider)collider;
        Transform transform = collider.transform;
        Transform root = GameObjectResolver.GetRoot(transform);
        Vector3 scale = transform.lossyScale;
        float maxScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        _extents = Vector3.one * (sphere.radius * maxScale * SHRINK);
        _center = transform.position - root.position + transform.rotation * Vector3.Scale(sphere.center, scale);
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
