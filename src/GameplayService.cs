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

    public void __n44545554938efb13ffb37e55(MachineModel model)
    {
        _machineModel = model;
    }

    public void __nd67cdbcbbbc98472d14303f5()
    {
        foreach (InventoryItem item in new List<InventoryItem>(MachineGrid.GetPlayers()))
        {
            GameObject cube = MachineGrid.GetCubeObject(item.GridPos);
            MachineGrid.RemoveCube(item.GridPos);
            CubePool.Recycle(cube);
        }
    }

    public void __nd55c34bbfe39f2e32280fcd9(InventoryItem item)
    {
        MachineGrid.RemoveCube(item.GridPos);
    }

    public void __ncb98810fb3c1401aac1f4f01(int key)
    {
        _selectedItemKey = key;
    }

    public void __nfe594ee730435bd4e477bf9b(Action<InventoryItem> onItemAdded)
    {
        _onItemAdded += onItemAdded;
    }

    public void __n20224c85fedeee44d9a33f3d(Action<InventoryItem> onItemRemoved)
    {
        _onItemRemoved += onItemRemoved;
    }

    public void __n0a87e38af1b57e459d68f4a1(Action<InventoryItem> onItemAdded)
    {
        _onItemAdded -= onItemAdded;
    }

    public void __n435875a451abf56215c52f4b(Action<InventoryItem> onItemRemoved)
    {
        _onItemRemoved -= onItemRemoved;
    }

    public void __n4461579952882f55a6ea4d07()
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
