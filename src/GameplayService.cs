using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

internal sealed class GameplayService : IGameplayService, IDependencyInjectable
{
    private MachineModel _machineModel;
    private int _selectedItemKey;
    private Action<InventoryItem> _onItemAdded = delegate { };
    private Action<InventoryItem> _onItemRemoved = delegate { };

    [Inject]
    internal BadgeEventSource MachineGrid { private get; set; }

    [Inject]
    internal GameObjectPool CubePool { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        MachineGrid.AddCubeAddedListener(OnCubeAdded);
        MachineGrid.AddCubeRemovedListener(OnCubeRemoved);
    }

    public void SetMachineModel(MachineModel model)
    {
        _machineModel = model;
    }

    public void RemoveAllCubes()
    {
        foreach (InventoryItem item in new List<InventoryItem>(MachineGrid.GetPlayers()))
        {
            GameObject cube = MachineGrid.GetCubeObject(item.GridPos);
            MachineGrid.RemoveCube(item.GridPos);
            CubePool.Recycle(cube);
        }
    }

    public void RemoveItemCube(InventoryItem item)
    {
        MachineGrid.RemoveCube(item.GridPos);
    }

    public void SetSelectedItemKey(int key)
    {
        _selectedItemKey = key;
    }

    public void AddItemAddedListener(Action<InventoryItem> onItemAdded)
    {
        _onItemAdded += onItemAdded;
    }

    public void AddItemRemovedListener(Action<InventoryItem> onItemRemoved)
    {
        _onItemRemoved += onItemRemoved;
    }

    public void RemoveItemAddedListener(Action<InventoryItem> onItemAdded)
    {
        _onItemAdded -= onItemAdded;
    }

    public void RemoveItemRemovedListener(Action<InventoryItem> onItemRemoved)
    {
        _onItemRemoved -= onItemRemoved;
    }

    public void ClearMachineModel()
    {
        _machineModel = null;
    }

    private void OnCubeAdded(Byte3 position, PlacedObject placed)
    {
        _onItemAdded(placed.GetOwner());
    }

    private void OnCubeRemoved(Byte3 position, PlacedObject placed)
    {
        _onItemRemoved(placed.GetOwner());
    }
}
