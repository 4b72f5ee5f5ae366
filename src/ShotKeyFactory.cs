using Svelto.DataStructures;
using UnityEngine;

internal static class ShotKeyFactory
{
    public static InventoryItem GetItemAtCell(Byte3 cell, BadgeEventSource machine)
    {
        PlacedObject placed = machine.GetCube(cell);
        return placed != null ? placed.GetOwner() : null;
    }

    public static InventoryItem GetHitItem(Byte3 cell, BadgeEventSource machine)
    {
        return GetItemAtCell(cell, machine);
    }

    public static InventoryItem Create(Byte3 cell, BadgeEventSource machine)
    {
        return GetItemAtCell(cell, machine);
    }

    public static Vector3[] GetMinMaxPositions(FasterList<Transform> transforms)
    {
        Vector3 min = Vector3.one * float.MaxValue;
        Vector3 max = Vector3.one * float.MinValue;
        for (int i = 0; i < transforms.Count; i++)
        {
            Vector3 position = transforms[i].position;
            min = new Vector3(Mathf.Min(min.x, position.x), Mathf.Min(min.y, position.y), Mathf.Min(min.z, position.z));
            max = new Vector3(Mathf.Max(max.x, position.x), Mathf.Max(max.y, position.y), Mathf.Max(max.z, position.z));
        }
        return new Vector3[] { min, max };
    }

    public static Vector3[] GetPositions(FasterList<Transform> transforms)
    {
        return GetMinMaxPositions(transforms);
    }
}
