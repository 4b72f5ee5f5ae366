using UnityEngine;

internal sealed class MovementLock : LocalMachineImpulse, IMovementState
{
    private const float JumpSpeed = 8f;

    private bool _locked;

    private bool _jumpRequested;

    public void SetLocked(bool locked)
    {
        _locked = locked;
    }

    public void Jump()
    {
        _jumpRequested = true;
        Request();
    }

    public bool IsJumpRequested()
    {
        return _jumpRequested;
    }

    public void ResetJumpRequest()
    {
        _jumpRequested = false;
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
