using Svelto.Ticker;
using UnityEngine;

internal sealed class SteeringTorqueUpdater : IPhysicallyTickable
{
    private const float TURN_ACCELERATION = 4f;

    private Rigidbody _rigidbody;
    private IMachineControl _control;
    private ITicker _ticker;

    public void InitSteering(Rigidbody rigidbody, IMachineControl control, ITicker ticker)
    {
        _rigidbody = rigidbody;
        _control = control;
        _ticker = ticker;
        _ticker.Add(this);
    }

    public void PhysicsTick(float deltaSec)
    {
        if (_rigidbody == null)
        {
            _ticker.Remove(this);
            return;
        }
        if (_rigidbody.isKinematic || _control.horizontalAxis == 0f)
        {
            return;
        }
        _rigidbody.AddTorque(_rigidbody.transform.up * (_control.horizontalAxis * TURN_ACCELERATION), ForceMode.Acceleration);
    }
}
