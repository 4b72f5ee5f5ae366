using System;
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class VibrationFeedback
{
    private readonly List<uint> _slotOrder = new List<uint>();
    private readonly Dictionary<uint, string> _slotNames = new Dictionary<uint, string>();
    private Action _onRefreshed = delegate { };
    private uint _selectedSlot;
    private uint _maxSlotCount;

    public void AddRefreshedListener(Action listener)
    {
        _onRefreshed += listener;
    }

    public void RemoveRefreshedListener(Action listener)
    {
        _onRefreshed -= listener;
    }

    public List<uint> GetSlotOrder()
    {
        return _slotOrder;
    }

    public void SetSlotOrder(FasterList<int> slotIds)
    {
        _slotOrder.Clear();
        if (slotIds == null)
        {
            return;
        }
        for (int i = 0; i < slotIds.Count; i++)
        {
            _slotOrder.Add((uint)slotIds[i]);
        }
    }

    public void SetSlots(Dictionary<int, GarageSlotDependency> slots, uint currentSlotId, uint maxSlotCount)
    {
        _slotNames.Clear();
        foreach (KeyValuePair<int, GarageSlotDependency> slot in slots)
        {
            _slotNames[(uint)slot.Key] = slot.Value.name;
            if (!_slotOrder.Contains((uint)slot.Key))
            {
                _slotOrder.Add((uint)slot.Key);
            }
        }
        _selectedSlot = currentSlotId;
        _maxSlotCount = maxSlotCount;
        _onRefreshed();
    }

    public void SetSelectedSlot(uint slot)
    {
        _selectedSlot = slot;
        _onRefreshed();
    }
}
