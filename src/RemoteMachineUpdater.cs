using UnityEngine;

internal sealed class RemoteMachineUpdater : IMachineUpdater
{
    private readonly Rigidbody _rigidbody;
    private MachineTransformSnapshot _snapshot;
    private Vector3 _velocity;
    private float _clockOffset;
    private float _ping;

    public RemoteMachineUpdater(Rigidbody rigidbody)
    {
        _rigidbody = rigidbody;
    }

    public void AddSnapshot(MachineTransformSnapshot snapshot)
    {
        if (_snapshot != null)
        {
            if (snapshot.timeStamp <= _snapshot.timeStamp)
            {
                return;
            }
            _velocity = (snapshot.positions[0] - _snapshot.positions[0]) / (snapshot.timeStamp - _snapshot.timeStamp);
        }
        _snapshot = snapshot;
        _clockOffset = snapshot.timeStamp - Time.time;
    }

    public float GetCurrentTime()
    {
        return Time.time + _clockOffset + _ping;
    }

    public void SetPing(float ping)
    {
        _ping = ping;
    }

    public void FixedTick(float deltaTime)
    {
        if (_snapshot != null)
        {
            _rigidbody.position = _snapshot.positions[0] + _velocity * (GetCurrentTime() - _snapshot.timeStamp);
            _rigidbody.rotation = _snapshot.rotations[0];
        }
    }

    public void Tick(float deltaTime)
    {
    }

    public void OnEnable()
    {
    }
}
