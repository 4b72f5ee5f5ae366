using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class CheatDetector : ITickable
{
    private readonly Dictionary<uint, GarageSlotDependency> _slots = new Dictionary<uint, GarageSlotDependency>();
    private GarageController _controller;
    private uint _shownSlot;
    private bool _garageActive;
    private float _activeTime;

    public void RegisterGarageController(GarageController controller)
    {
        _controller = controller;
    }

    public void SelectSlot(uint slotId)
    {
        _controller.SetActiveLoadout(slotId);
    }

    public void SetShownSlot(uint slotId, GarageSlotDependency slot)
    {
        _slots[slotId] = slot;
        _shownSlot = slotId;
    }

    public uint GetShownBayNumber()
    {
        return _shownSlot + 1;
    }

    public void jbf()
    {
        _garageActive = true;
        _activeTime = 0f;
    }

    public void jbg()
    {
        _garageActive = false;
    }

    public void Tick(float deltaSec)
    {
        if (_garageActive && _controller != null)
        {
            _activeTime += deltaSec;
        }
    }
}
