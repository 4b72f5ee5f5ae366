using Svelto.DataStructures;
using UnityEngine;

internal struct tx
{
    public TargetType jls;
    public int jlr;
    public Rigidbody jlz;
    public FasterList<InventoryItem> jlt;
    public FasterList<InventoryItem> jlu;
}
