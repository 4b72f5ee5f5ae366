using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

internal sealed class ContactRegistry
{
    private const int RESTORES_PER_FRAME = 16;

    private readonly Dictionary<TargetType, HashSet<int>> _spawningMachines = new Dictionary<TargetType, HashSet<int>>();

    [Inject]
    internal MachineRegistry Machines { private get; set; }

    public void MarkMachineSpawning(TargetType targetType, int machineId)
    {
        HashSet<int> machines;
        if (!_spawningMachines.TryGetValue(targetType, out machines))
        {
            machines = new HashSet<int>();
            _spawningMachines[targetType] = machines;
        }
        machines.Add(machineId);
    }

    public void RestoreSpawningItems(List<InventoryItem> items, TargetType targetType, int machineId)
    {
        BadgeEventSource grid = FindGrid(targetType, machineId);
        int count = Mathf.Min(RESTORES_PER_FRAME, items.Count);
        for (int i = 0; i < count; i++)
        {
            InventoryItem item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            Restore(grid, item, item.maxHealth);
        }
        if (items.Count == 0)
        {
            HashSet<int> machines;
            if (_spawningMachines.TryGetValue(targetType, out machines))
            {
                machines.Remove(machineId);
            }
        }
    }

    public void RegisterPositions(List<RayHitInfo> positions, int machineId, TargetType targetType)
    {
        RestoreCells(positions, machineId, targetType);
    }

    public bool TryRestoreContributions(List<RayHitInfo> contributions, int machineId, TargetType targetType)
    {
        return RestoreCells(contributions, machineId, targetType);
    }

    private bool RestoreCells(List<RayHitInfo> cells, int machineId, TargetType targetType)
    {
        BadgeEventSource grid = FindGrid(targetType, machineId);
        if (grid == null || IsSpawning(targetType, machineId))
        {
            return false;
        }
        bool restored = false;
        for (int i = 0; i < cells.Count; i++)
        {
            PlacedObject placed = grid.GetCube(cells[i].Cell);
            if (placed != null && placed.GetOwner() != null)
            {
                restored |= Restore(grid, placed.GetOwner(), cells[i].Side);
            }
        }
        return restored;
    }

    private static bool Restore(BadgeEventSource grid, InventoryItem item, int amount)
    {
        if (amount <= 0 || item.health >= item.maxHealth)
        {
            return false;
        }
        bool wasDestroyed = item.IsDestroyed();
        item.health = Mathf.Min(item.maxHealth, item.health + amount);
        if (wasDestroyed && grid != null)
        {
            GameObject cubeObject = grid.GetCubeObject(item.cubeGridPosition);
            if (cubeObject != null)
            {
                cubeObject.SetActive(true);
            }
        }
        return true;
    }

    private bool IsSpawning(TargetType targetType, int machineId)
    {
        HashSet<int> machines;
        return _spawningMachines.TryGetValue(targetType, out machines) && machines.Contains(machineId);
    }

    private BadgeEventSource FindGrid(TargetType targetType, int machineId)
    {
        if (Machines == null || !Machines.Contains(targetType, machineId))
        {
            return null;
        }
        return Machines.Get(targetType, machineId);
    }
}
