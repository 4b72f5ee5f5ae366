using System;
using System.Collections.Generic;
using UnityEngine;

internal class CubeTile
{
    private CubeTile _parent;
    private CubeTile _left;
    private CubeTile _right;
    private bool _marked = true;
    private bool _fixed;
    private float _volume;
    private double _weight;
    private readonly List<CubeTileEdge> _edges = new List<CubeTileEdge>();

    public BoundsHolder boundsHolder = new BoundsHolder();
    public double totalVolume;
    public double surfaceArea;
    public int visitStamp = -1;

    protected CubeTile(bool isFixed)
    {
        _fixed = isFixed;
    }

    public CubeTile(CubeTile left, CubeTile right, bool isFixed)
    {
        _left = left;
        _right = right;
        _fixed = isFixed;
        left._parent = this;
        right._parent = this;
        Bounds bounds = left.GetBounds();
        if (right != left)
        {
            bounds.Encapsulate(right.GetBounds());
        }
        boundsHolder.Bounds = bounds;
        totalVolume = left.totalVolume;
        surfaceArea = left.surfaceArea;
        _volume = left._volume;
        if (right != left)
        {
            totalVolume += right.totalVolume;
            surfaceArea += right.surfaceArea;
            _volume += right._volume;
        }
        if (left.IsFixed() || right.IsFixed())
        {
            _weight = float.MaxValue;
        }
        else
        {
            Vector3 size = bounds.size;
            double boxVolume = size.x * size.y * size.z;
            double sqrDiagonal = size.sqrMagnitude;
            double fillRatio = boxVolume > 0.0 ? (totalVolume - _volume) / boxVolume : 0.0;
            if (fillRatio > double.Epsilon)
            {
                fillRatio = Math.Pow(fillRatio, 1.0 / 3.0);
            }
            double shapeRatio = sqrDiagonal > 0.0 ? Math.Sqrt(surfaceArea / sqrDiagonal) : 0.0;
            _weight = shapeRatio * 10.0 + fillRatio * 5.0;
        }
    }

    public CubeTile GetParent()
    {
        return _parent;
    }

    public CubeTile GetLeft()
    {
        return _left;
    }

    public CubeTile GetRight()
    {
        return _right;
    }

    public bool IsLeaf()
    {
        return _left == null && _right == null;
    }

    public Bounds GetBounds()
    {
        return boundsHolder.Bounds;
    }

    public bool IsMarked()
    {
        return _marked;
    }

    public void SetMarked(bool marked)
    {
        _marked = marked;
    }

    public bool IsFixed()
    {
        return _fixed;
    }

    public float GetVolume()
    {
        return _volume;
    }

    public void SetVolume(float volume)
    {
        _volume = volume;
    }

    public double GetWeight()
    {
        return _weight;
    }

    public void SetWeight(double weight)
    {
        _weight = weight;
    }

    public void AddEdge(CubeTileEdge edge)
    {
        _edges.Add(edge);
    }

    public List<CubeTileEdge> GetEdges()
    {
        return _edges;
    }
}
