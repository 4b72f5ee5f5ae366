using System;
using System.Collections.Generic;

internal sealed class bhv : CubeTile
{
    public bhv(fq edge, Action<fq> onEdgeAdded, Action<fq> onEdgeRemoved) : base(edge.first, edge.second, false)
    {
        List<CubeTile> neighbours = new List<CubeTile>();
        Detach(edge.first, edge, onEdgeRemoved, neighbours);
        if (edge.second != edge.first)
        {
            Detach(edge.second, edge, onEdgeRemoved, neighbours);
        }
        for (int i = 0; i < neighbours.Count; i++)
        {
            fq joined = new fq(this, neighbours[i], edge.machineBounds);
            ooi(joined);
            neighbours[i].ooi(joined);
            onEdgeAdded(joined);
        }
    }

    private static void Detach(CubeTile node, fq merged, Action<fq> onEdgeRemoved, List<CubeTile> neighbours)
    {
        List<fq> edges = node.__n4b1707cd87e739061f9f19b9();
        for (int i = 0; i < edges.Count; i++)
        {
            fq edge = edges[i];
            if (edge == merged)
            {
                continue;
            }
            CubeTile other = edge.Other(node);
            other.__n4b1707cd87e739061f9f19b9().Remove(edge);
            onEdgeRemoved(edge);
            if (other != merged.first && other != merged.second && !neighbours.Contains(other))
            {
                neighbours.Add(other);
            }
        }
        edges.Clear();
    }
}
