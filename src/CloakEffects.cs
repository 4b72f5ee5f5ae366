using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class CloakEffects : ITickable
{
    private const float UpSpeed = 6f;

    private bool _upForceRequested;

    [Inject]
    internal ITargetRegistry PlayerQuery { private get; set; }

    [Inject]
    internal ParentChildIndex EntityIds { private get; set; }

    [Inject]
    internal TargetRigidbodyRegistry Rigidbodies { private get; set; }

    public void ApplyUpForce()
    {
        _upForceRequested = true;
    }

    public void Tick(float deltaSec)
    {
        if (!_upForceRequested)
        {
            return;
        }
        _upForceRequested = false;
        int machineEntityId = EntityIds.GetValue(TargetType.Player, PlayerQuery.GetMyMachineId());
        Rigidbody body = Rigidbodies.GetRigidbody(TargetType.Player, machineEntityId);
        if (body != null)
        {
            body.AddForce(Vector3.up * UpSpeed, ForceMode.VelocityChange);
        }
    }
}
