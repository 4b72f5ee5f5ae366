/*
 * Relays item, item-change and crosshair events from callers to subscribed handlers through three
 * multicast delegates.
 */
using System;

internal sealed class ItemEventHub
{
    /// <summary>
    /// Each delegate starts as an empty handler, so raising an event with no subscribers does
    /// nothing instead of throwing on null. Removing every added handler still leaves the empty one
    /// in place.
    /// </summary>
    Action<int, ItemDescriptor> _itemHandler = delegate { };
    Action<int, ItemDescriptor> _itemChangeHandler = delegate { };
    Action<CrosshairType> _crosshairHandler = delegate { };

    public void AddItemHandler(Action<int, ItemDescriptor> handler)
    {
        _itemHandler += handler;
    }

    public void RemoveItemHandler(Action<int, ItemDescriptor> handler)
    {
        _itemHandler -= handler;
    }

    public void AddItemChangeHandler(Action<int, ItemDescriptor> handler)
    {
        _itemChangeHandler += handler;
    }

    public void RemoveItemChangeHandler(Action<int, ItemDescriptor> handler)
    {
        _itemChangeHandler -= handler;
    }

    public void AddCrosshairHandler(Action<CrosshairType> handler)
    {
        _crosshairHandler += handler;
    }

    public void RemoveCrosshairHandler(Action<CrosshairType> handler)
    {
        _crosshairHandler -= handler;
    }

    /// <summary>
    /// Handlers run in subscription order, synchronously on the caller's thread.
    /// </summary>
    public void RaiseItemHandler(int slot, ItemDescriptor descriptor)
    {
        _itemHandler(slot, descriptor);
    }

    public void RaiseItemChange(int slot, ItemDescriptor descriptor)
    {
        _itemChangeHandler(slot, descriptor);
    }

    public void RaiseCrosshairChange(CrosshairType crosshairType)
    {
        _crosshairHandler(crosshairType);
    }
}
