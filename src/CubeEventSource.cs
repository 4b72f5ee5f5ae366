using System;
using Svelto.DataStructures;

internal sealed class CubeEventSource
{
    private Action<int, int, FasterList<InventoryItem>, TargetType> _cubesHit;
    private Action<int, int, FasterList<InventoryItem>, TargetType> _destructiveHit;

    public void AddListener(Action<int, int, FasterList<InventoryItem>, TargetType> listener)
    {
        _cubesHit += listener;
    }

    public void RemoveListener(Action<int, int, FasterList<InventoryItem>, TargetType> listener)
    {
        _cubesHit -= listener;
    }

    public void AddDestructiveHitListener(Action<int, int, FasterList<InventoryItem>, TargetType> listener)
    {
        _destructiveHit += listener;
    }

    public void RemoveDestructiveHitListener(Action<int, int, FasterList<InventoryItem>, TargetType> listener)
    {
        _destructiveHit -= listener;
    }

    public void NotifyCubesHit(int shooterId, int machineId, FasterList<InventoryItem> hitCubes, TargetType targetType)
    {
        if (_cubesHit != null)
        {
            _cubesHit(shooterId, machineId, hitCubes, targetType);
        }
    }

    public void NotifyDestructiveHit(int shooterId, int machineId, FasterList<InventoryItem> destroyedCubes, TargetType targetType)
    {
        if (_destructiveHit != null)
        {
            _destructiveHit(shooterId, machineId, destroyedCubes, targetType);
        }
    }
}
