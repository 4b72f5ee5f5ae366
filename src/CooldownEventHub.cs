using System;

internal sealed class CooldownEventHub : EventChannel<ItemCategory, int>
{
    public void registerUseModuleCallback(Action<ItemCategory, int> callback)
    {
        AddListener(callback);
    }

    public void unregisterUseModuleCallback(Action<ItemCategory, int> callback)
    {
        RemoveListener(callback);
    }

    public void CancelCooldown(ItemCategory category, int ownerId)
    {
        Notify(category, ownerId);
    }
}
