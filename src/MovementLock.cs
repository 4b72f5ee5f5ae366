using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MovementLock : ITickable
{
    private const float JumpSpeed = 8f;

    private bool _locked;
    private bool _jumpRequested;

    [Inject]
    internal ITargetRegistry PlayerQuery { private get; set; }

    [Inject]
    internal ParentChildIndex EntityIds { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry Rigidbodies { private get; set; }

    public void SetLocked(bool locked)
    {
        _locked = locked;
    }

    public void Jump()
    {
        _jumpRequested = true;
    }

    public void Tick(float deltaSec)
    {
        if (_locked || !_jumpRequested)
        {
            return;
        }
        _jumpRequested = false;
        int machineEntityId = EntityIds.GetValue(TargetType.Player, PlayerQuery.GetMyMachineId());
        Rigidbody body = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);
        if (body != null)
        {
            Vector3 velocity = body.velocity;
            velocity.y = Mathf.Max(velocity.y, JumpSpeed);
            body.velocity = velocity;
        }
    }
}
