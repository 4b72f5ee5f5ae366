using System.Collections.Generic;
using UnityEngine;

internal sealed class ConnectionData
{
    private readonly InventoryItem _item;

    public ConnectionData(InventoryItem item)
    {
        _item = item;
    }

    public List<ConnectionPoint> GetConnectionPoints()
    {
        return _item.GetCubeData().connectionPoints;
    }

    public List<ConnectionTarget> GetTargetConnectionPoints()
    {
        List<ConnectionPoint> points = GetConnectionPoints();
        List<ConnectionTarget> targets = new List<ConnectionTarget>(points.Count);
        Quaternion rotation = CubePlacement.MatrixForRotation(_item.rotation);
        Vector3 cubePosition = _item.cubeGridPosition.ToVector3();
        for (int i = 0; i < points.Count; i++)
        {
            Vector3 cell = cubePosition + rotation * points[i].direction + rotation * points[i].offset;
            targets.Add(new ConnectionTarget(cell));
        }
        return targets;
    }
}
