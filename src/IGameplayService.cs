using System;

internal interface IGameplayService
{
    void __n44545554938efb13ffb37e55(MachineModel model);
    void __nd67cdbcbbbc98472d14303f5();
    void __nd55c34bbfe39f2e32280fcd9(InventoryItem item);
    void __ncb98810fb3c1401aac1f4f01(int key);
    void __nfe594ee730435bd4e477bf9b(Action<InventoryItem> onItemAdded);
    void __n20224c85fedeee44d9a33f3d(Action<InventoryItem> onItemRemoved);
    void __n0a87e38af1b57e459d68f4a1(Action<InventoryItem> onItemAdded);
    void __n435875a451abf56215c52f4b(Action<InventoryItem> onItemRemoved);
    void __n4461579952882f55a6ea4d07();
}
