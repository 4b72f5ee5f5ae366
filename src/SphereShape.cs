using UnityEngine;

internal sealed class SphereShape : FixedColliderShape
{
    public SphereShape(Collider collider)
    {
        SphereCollider sphere = (SphereCollider)collider;
        Transform transform = collider.transform;
        Transform root = GameObjectResolver.GetRoot(transform);
        Vector3 scale = transform.lossyScale;
        float maxScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        SetBounds(Vector3.one * (sphere.radius * maxScale * SHRINK), transform.position - root.position + transform.rotation * Vector3.Scale(sphere.center, scale));
    }
}
