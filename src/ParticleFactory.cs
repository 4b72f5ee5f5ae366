using System;

internal sealed class ParticleFactory
{
    private Action<uint> _onSlotCubesChanged = delegate { };
    private Action<uint> _onThumbnailCreated = delegate { };
    private Action<Action> _onMachineChanged = delegate { };

    public void abjf(Action<uint> listener)
    {
        _onSlotCubesChanged += listener;
    }

    public void abjg(Action<uint> listener)
    {
        _onSlotCubesChanged -= listener;
    }

    public void AddThumbnailCreatedListener(Action<uint> listener)
    {
        _onThumbnailCreated += listener;
    }

    public void AddMachineChangedListener(Action<Action> listener)
    {
        _onMachineChanged += listener;
    }

    public void abkq(Action onSaved)
    {
        _onMachineChanged(onSaved);
    }

    public void NotifySlotCubesChanged(uint garageSlot)
    {
        _onSlotCubesChanged(garageSlot);
    }

    public void NotifyThumbnailCreated(uint garageSlot)
    {
        _onThumbnailCreated(garageSlot);
    }
}
