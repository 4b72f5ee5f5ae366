using UnityEngine;

internal sealed class MovementLock : LocalMachineImpulse
{
    private const float JumpSpeed = 8f;

    private bool _locked;

    public void SetLocked(bool locked)
    {
        _locked = locked;
    }

    public void Jump()
    {
        Request();
    }

    protected override bool IsBlocked()
    {
        return _locked;
    }

    protected override void Apply(Rigidbody body)
    {
        Vector3 velocity = body.velocity;
        velocity.y = Mathf.Max(velocity.y, JumpSpeed);
        body.velocity = velocity;
    }
}
