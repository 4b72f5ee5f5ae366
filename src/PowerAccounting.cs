using System;
using System.Collections.Generic;

internal sealed class PowerAccounting
{
    private readonly Dictionary<ItemCategory, bool> _enabled = new Dictionary<ItemCategory, bool>();
    private readonly Dictionary<ItemCategory, float> _cooldown = new Dictionary<ItemCategory, float>();
    private Action<ItemCategory> _activated;
    private Action<ItemCategory> _notEnoughPower;

    public void AddActivatedListener(Action<ItemCategory> listener)
    {
        _activated += listener;
    }

    public void AddNotEnoughPowerListener(Action<ItemCategory> listener)
    {
        _notEnoughPower += listener;
    }

    public bool IsModuleEnabled(ItemCategory category)
    {
        bool enabled;
        return _enabled.TryGetValue(category, out enabled) && enabled;
    }

    public float GetCooldown(ItemCategory category)
    {
        float cooldown;
        _cooldown.TryGetValue(category, out cooldown);
        return cooldown;
    }

    public void sendModuleEnabled(ItemCategory category, bool enabled)
    {
        _enabled[category] = enabled;
    }

    public void SetCooldownInfo(ItemCategory category, bool ready)
    {
        sendModuleEnabled(category, ready);
    }

    public void sendModuleCooldown(ItemCategory category, float cooldown)
    {
        _cooldown[category] = cooldown;
    }

    public void SetCooldown(ItemCategory category, float cooldown)
    {
        sendModuleCooldown(category, cooldown);
    }

    public void UpdateItemEvent(ItemDescriptor itemDescriptor, float cooldown)
    {
        sendModuleCooldown(itemDescriptor.itemCategory, cooldown);
    }

    public void sendModuleActivateToServer(ItemCategory category)
    {
        if (_activated != null)
        {
            _activated(category);
        }
    }

    public void NotifyActivated(ItemCategory category)
    {
        sendModuleActivateToServer(category);
    }

    public void sendModuleNotEnoughPower(ItemCategory category)
    {
        if (_notEnoughPower != null)
        {
            _notEnoughPower(category);
        }
    }

    public void OnNotEnoughResources(ItemCategory category)
    {
        sendModuleNotEnoughPower(category);
    }

    public void NotEnoughPower(ItemDescriptor itemDescriptor)
    {
        sendModuleNotEnoughPower(itemDescriptor.itemCategory);
    }
}
