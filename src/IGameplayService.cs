using System;

internal interface IGameplayService
{
    void SetMachineModel(MachineModel model);
    void RemoveAllCubes();
    void RemoveItemCube(InventoryItem item);
    void SetSelectedItemKey(int key);
    void AddItemAddedListener(Action<InventoryItem> onItemAdded);
    void AddItemRemovedListener(Action<InventoryItem> onItemRemoved);
    void RemoveItemAddedListener(Action<InventoryItem> onItemAdded);
    void RemoveItemRemovedListener(Action<InventoryItem> onItemRemoved);
    void ClearMachineModel();
}
