using UnityEngine;

internal sealed class BoxShape : FixedColliderShape
{
    public BoxShape(Collider collider)
    {
        BoxCollider box = (BoxCollider)collider;
        Transform transform = collider.transform;
        Transform root = GameObjectResolver.GetRoot(transform);
        Vector3 scale = transform.lossyScale;
        Vector3 halfSize = transform.rotation * (Vector3.Scale(box.size, scale) * (0.5f * SHRINK));
        SetBounds(new Vector3(Mathf.Abs(halfSize.x), Mathf.Abs(halfSize.y), Mathf.Abs(halfSize.z)), transform.position - root.position + transform.rotation * Vector3.Scale(box.center, scale));
    }
}
