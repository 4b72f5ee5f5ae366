using System;
using UnityEngine;

internal sealed class CubeTileEdge : IComparable<CubeTileEdge>
{
    private static int _nextId;

    private readonly int _id;

    public readonly CubeTile first;
    public readonly CubeTile second;
    public readonly BoundsHolder machineBounds;
    public readonly double cost;

    public CubeTileEdge(CubeTile first, CubeTile second, BoundsHolder machineBounds)
    {
        _id = _nextId++;
        this.first = first;
        this.second = second;
        this.machineBounds = machineBounds;
        Bounds merged = first.GetBounds();
        merged.Encapsulate(second.GetBounds());
        Vector3 size = merged.size;
        double filled = first == second ? first.totalVolume : first.totalVolume + second.totalVolume;
        cost = size.x * size.y * size.z - filled;
    }

    public CubeTile Other(CubeTile node)
    {
        return node == first ? second : first;
    }

    public int CompareTo(CubeTileEdge other)
    {
        int byCost = cost.CompareTo(other.cost);
        return byCost != 0 ? byCost : _id.CompareTo(other._id);
    }
}
