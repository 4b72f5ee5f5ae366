using Svelto.Command;
using UnityEngine;

internal sealed class ApplyImpactForceToRigidBodyCommand : ICommand
{
    private readonly Rigidbody _body;
    private readonly Vector3 _direction;
    private readonly float _magnitude;
    private readonly Vector3 _point;

    public ApplyImpactForceToRigidBodyCommand(Rigidbody body, Vector3 direction, float magnitude, Vector3 point)
    {
        _body = body;
        _direction = direction;
        _magnitude = magnitude;
        _point = point;
    }

    public void Execute()
    {
        if (_body == null)
        {
            return;
        }
        _body.AddForceAtPosition(_direction.normalized * _magnitude, _point);
    }
}
