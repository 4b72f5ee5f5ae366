using Simulation;
using UnityEngine;

internal sealed class MachineStateComponentImplementor : MonoBehaviour, MachineState, IVolumeControl2, rn
{
    private bool _blocking;
    private bool _visible;
    private bool _destroyed;
    private bool _muted;
    private float _volume;
    private Renderer[] _renderers;

    private Dispatcher<MachineState, int> _blockingChanged;
    private Dispatcher<MachineState, int> _unblocked;
    private Dispatcher<MachineState, int> _visibilityChanged;
    private Dispatcher<MachineState, int> _stateChanged;
    private Dispatcher<IVolumeControl2, bool> _muteChanged;
    private Dispatcher<IVolumeControl2, int> _volumeChanged;

    public MachineStateComponentImplementor()
    {
        _blockingChanged = new Dispatcher<MachineState, int>(this);
        _unblocked = new Dispatcher<MachineState, int>(this);
        _visibilityChanged = new Dispatcher<MachineState, int>(this);
        _stateChanged = new Dispatcher<MachineState, int>(this);
        _muteChanged = new Dispatcher<IVolumeControl2, bool>(this);
        _volumeChanged = new Dispatcher<IVolumeControl2, int>(this);
    }

    public bool IsBlocking() { return _blocking; }

    public void SetBlocking(bool blocking) { _blocking = blocking; }

    public Dispatcher<MachineState, int> OnBlockingChanged() { return _blockingChanged; }

    public Dispatcher<MachineState, int> OnUnblocked() { return _unblocked; }

    public bool IsVisible() { return _visible; }

    public void SetVisible(bool visible) { _visible = visible; }

    public Dispatcher<MachineState, int> VisibilityChanged() { return _visibilityChanged; }

    public Dispatcher<MachineState, int> StateChanged() { return _stateChanged; }

    public bool IsNotDestroyed() { return !_destroyed; }

    public bool CanBeHealed() { return !_destroyed; }

    public bool IsLocallyOwned() { return GetComponent<IMachineOwnerComponent>().ownedByMe; }

    public bool IsDestroyed() { return _destroyed; }

    public bool IsMuted() { return _muted; }

    public void SetMuted(bool muted) { _muted = muted; }

    public float GetVolume() { return _volume; }

    public void SetVolume(float volume) { _volume = volume; }

    public Dispatcher<IVolumeControl2, bool> OnMuteChanged() { return _muteChanged; }

    public Dispatcher<IVolumeControl2, int> OnVolumeChanged() { return _volumeChanged; }

    public Renderer[] GetRenderers()
    {
        _renderers = GetComponentsInChildren<Renderer>();
        return _renderers;
    }

    public Renderer[] GetCachedRenderers() { return _renderers; }
}
