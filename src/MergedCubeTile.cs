using System;
using System.Collections.Generic;

internal sealed class MergedCubeTile : CubeTile
{
    public MergedCubeTile(CubeTileEdge edge, Action<CubeTileEdge> onEdgeAdded, Action<CubeTileEdge> onEdgeRemoved) : base(edge.first, edge.second, false)
    {
        List<CubeTile> neighbours = new List<CubeTile>();
        Detach(edge.first, edge, onEdgeRemoved, neighbours);
        if (edge.second != edge.first)
        {
            Detach(edge.second, edge, onEdgeRemoved, neighbours);
        }
        for (int i = 0; i < neighbours.Count; i++)
        {
            CubeTileEdge joined = new CubeTileEdge(this, neighbours[i], edge.machineBounds);
            AddEdge(joined);
            neighbours[i].AddEdge(joined);
            onEdgeAdded(joined);
        }
    }

    private static void Detach(CubeTile node, CubeTileEdge merged, Action<CubeTileEdge> onEdgeRemoved, List<CubeTile> neighbours)
    {
        List<CubeTileEdge> edges = node.GetEdges();
        for (int i = 0; i < edges.Count; i++)
        {
            CubeTileEdge edge = edges[i];
            if (edge == merged)
            {
                continue;
            }
            CubeTile other = edge.Other(node);
            other.GetEdges().Remove(edge);
            onEdgeRemoved(edge);
            if (other != merged.first && other != merged.second && !neighbours.Contains(other))
            {
                neighbours.Add(other);
            }
        }
        edges.Clear();
    }
}
