/*
 * Periodically publishes a snapshot of the local player's main rigidbody and weapon aim point to
 * an aim sink. After injection it subscribes to world switching and to spawner callbacks that
 * supply the rigidbody and the weapon raycast. Tick accumulates time and attempts a send every
 * tenth of a second. A send happens only when sending is not suspended, both references are set
 * and the local player's machine is a player target. The sink must be set through SetAimSink
 * before the first send.
 */
using System.Collections;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class AimPointTicker : IDependencyInjectable, ITickable
{
    /// <summary>
    /// Seconds between send attempts. Tick resets the accumulator after each attempt, even when
    /// SendAimPoint returns early.
    /// </summary>
    const float SEND_INTERVAL = 0.1f;

    Rigidbody _rigidbody;
    WeaponRaycast _weaponRaycast;
    float _timeSinceLastSend;
    MachineSpawner _weaponEvents;
    ITargetRegistry _playerSource;
    PlacementRules _targetChecker;
    IDispatchWorldSwitching _worldSwitchDispatcher;
    IMonoBehaviourFactory _viewFactory;
    AimPointSink _aimSink;
    bool _sendingSuspended = true;

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // OnWorldSwitching is called here, but as an iterator its body does not run yet; the
        // registered enumerator sets the suspended flag only when it is iterated.
        WorldSwitchDispatcher.OnWorldIsSwitching.Add(OnWorldSwitching());
        WeaponEvents.AddPlayerSpawnedHandler(new System.Action<RigidbodyStripper>(OnPlayerSpawned));
        WeaponEvents.AddWeaponRaycastHandler(new System.Action<PlayerWeaponRaycast>(OnWeaponRaycastCreated));
    }

    [Inject]
    internal MachineSpawner WeaponEvents
    {
        private get { return _weaponEvents; }
        set { _weaponEvents = value; }
    }

    [Inject]
    internal ITargetRegistry PlayerSource
    {
        private get { return _playerSource; }
        set { _playerSource = value; }
    }

    [Inject]
    internal PlacementRules TargetChecker
    {
        private get { return _targetChecker; }
        set { _targetChecker = value; }
    }

    [Inject]
    internal IDispatchWorldSwitching WorldSwitchDispatcher
    {
        private get { return _worldSwitchDispatcher; }
        set { _worldSwitchDispatcher = value; }
    }

    [Inject]
    internal IMonoBehaviourFactory ViewFactory
    {
        private get { return _viewFactory; }
        set { _viewFactory = value; }
    }

    public void SetAimSink(AimPointSink aimSink)
    {
        _aimSink = aimSink;
    }

    AimPointSink GetAimSink()
    {
        return _aimSink;
    }

    IEnumerator OnWorldSwitching()
    {
        _sendingSuspended = true;
        yield break;
    }

    void OnPlayerSpawned(RigidbodyStripper stripper)
    {
        _rigidbody = stripper.primaryRigidbody;
    }

    void OnWeaponRaycastCreated(PlayerWeaponRaycast weaponRaycast)
    {
        _weaponRaycast = weaponRaycast;
    }

    public void DrawGizmos()
    {
        if (_rigidbody != null)
            Gizmos.DrawSphere(_rigidbody.rotation * _rigidbody.centerOfMass + _rigidbody.position, 0.2f);
    }

    public void PauseAiming()
    {
        _sendingSuspended = false;
    }

    public void ResumeAiming()
    {
        _sendingSuspended = true;
    }

    public void Tick(float deltaSec)
    {
        _timeSinceLastSend += deltaSec;

        // Example: at 60 fps deltaSec is about 0.0167, so the sum reaches 0.1 after six ticks. Any
        // time past 0.1 is dropped because the accumulator is reset to zero rather than reduced.
        if (_timeSinceLastSend >= SEND_INTERVAL)
        {
            SendAimPoint();
            _timeSinceLastSend = 0f;
        }
    }

    void SendAimPoint()
    {
        if (_sendingSuspended || _weaponRaycast == null || _rigidbody == null)
            return;

        // Skips the send unless the placement rules classify the local player's machine id as a
        // player target.
        if (TargetChecker.IsMachineOfType(TargetType.Player, PlayerSource.GetLocalPlayerMachineId()) == false)
            return;

        // Time.time stamps the snapshot with the moment it was built.
        RigidbodySnapshot snapshot = new RigidbodySnapshot(_rigidbody, _rigidbody.centerOfMass, _weaponRaycast.aimPoint, Time.time);
        GetAimSink().SetSnapshot(snapshot);
    }
}
