using System.Collections.Generic;
using UnityEngine;

internal class PositionedBlockBase
{
    public Byte3 position;
    public int index;
    public bool firstFlag;
    public bool secondFlag;
    public Vector3 vector;
    public int value;
    public Byte3 secondPosition;
    public List<RayHitInfo> hits;
    public List<RayHitInfo> secondHits;
    public float amount;

    public void SetBaseValues(Byte3 position, int index, bool firstFlag, bool secondFlag, Vector3 vector, int value, Byte3 secondPosition, List<RayHitInfo> hits, List<RayHitInfo> secondHits, float amount)
    {
        this.position = position;
        this.index = index;
        this.firstFlag = firstFlag;
        this.secondFlag = secondFlag;
        this.vector = vector;
        this.value = value;
        this.secondPosition = secondPosition;
        this.hits = hits;
        this.secondHits = secondHits;
        this.amount = amount;
    }
}
