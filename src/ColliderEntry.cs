using UnityEngine;

internal struct ColliderEntry
{
    public GameObject gameObject;
    public EntityHandle ownerHandle;
    public BoxCollider machineBoxCollider;

    public ColliderEntry(EntityHandle handle, BoxCollider boxCollider)
    {
        gameObject = boxCollider.gameObject;
        ownerHandle = handle;
        machineBoxCollider = boxCollider;
    }
}
