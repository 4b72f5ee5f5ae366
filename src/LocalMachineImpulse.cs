using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal abstract class LocalMachineImpulse : ITickable
{
    private bool _requested;

    [Inject]
    internal ITargetRegistry PlayerQuery { private get; set; }

    [Inject]
    internal ParentChildIndex EntityIds { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry Rigidbodies { private get; set; }

    public void Tick(float deltaSec)
    {
        if (IsBlocked() || !_requested)
        {
            return;
        }
        _requested = false;
        int machineEntityId = EntityIds.GetValue(TargetType.Player, PlayerQuery.GetMyMachineId());
        Rigidbody body = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);
        if (body != null)
        {
            Apply(body);
        }
    }

    protected void Request()
    {
        _requested = true;
    }

    protected virtual bool IsBlocked()
    {
        return false;
    }

    protected abstract void Apply(Rigidbody body);
}
