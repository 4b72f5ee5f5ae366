using Svelto.DataStructures;
using UnityEngine;

internal struct tx
{
    public TargetType damagedTargetType;
    public int damagedTargetId;
    public Rigidbody damagedRigidbody;
    public FasterList<InventoryItem> destroyedItemHits;
    public FasterList<InventoryItem> damagedItemHits;
}
