using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class CubeGroup
{
    private readonly FasterList<CubeGroup> _neighbours = new FasterList<CubeGroup>();
    private InventoryItem _kineticData;
    private CubeGroup _parent;

    public object groupData;
    public bool isVisited;
    public bool isMarked;
    public bool isQueued;

    public void SetKineticData(InventoryItem kineticData)
    {
        _kineticData = kineticData;
    }

    public InventoryItem GetKineticData()
    {
        return _kineticData;
    }

    public InventoryItem GetInventoryItem()
    {
        return _kineticData;
    }

    public InventoryItem GetGroupItem()
    {
        return _kineticData;
    }

    public List<ConnectionPoint> GetCubeConnections()
    {
        return _kineticData.GetCubeData().connectionPoints;
    }

    public void SetParent(CubeGroup parent)
    {
        _parent = parent;
    }

    public FasterList<CubeGroup> GetNeighbours()
    {
        return _neighbours;
    }

    public FasterList<CubeGroup> GetFeatureNeighboursList()
    {
        return _neighbours;
    }

    public FasterList<CubeGroup> GetAdjacentGroups()
    {
        return _neighbours;
    }
}
