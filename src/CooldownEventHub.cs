using System;

internal sealed class CooldownEventHub
{
    private Action<ItemCategory, int> _useModuleCallbacks;

    public void registerUseModuleCallback(Action<ItemCategory, int> callback)
    {
        _useModuleCallbacks += callback;
    }

    public void unregisterUseModuleCallback(Action<ItemCategory, int> callback)
    {
        _useModuleCallbacks -= callback;
    }

    public void CancelCooldown(ItemCategory category, int ownerId)
    {
        if (_useModuleCallbacks != null)
        {
            _useModuleCallbacks(category, ownerId);
        }
    }
}
