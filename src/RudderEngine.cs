using System.Collections.Generic;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal sealed class RudderEngine : IEngine, IPhysicallyTickable
{
    private readonly List<Rigidbody> _bodies = new List<Rigidbody>();
    private readonly List<Transform> _rudders = new List<Transform>();
    private readonly List<float> _sideForceCoefficients = new List<float>();

    public void AddRudder(Rigidbody body, Transform rudder, float sideForceCoefficient)
    {
        _bodies.Add(body);
        _rudders.Add(rudder);
        _sideForceCoefficients.Add(sideForceCoefficient);
    }

    public void RemoveRudder(Transform rudder)
    {
        int index = _rudders.IndexOf(rudder);
        if (index < 0)
        {
            return;
        }
        _bodies.RemoveAt(index);
        _rudders.RemoveAt(index);
        _sideForceCoefficients.RemoveAt(index);
    }

    public void PhysicsTick(float deltaSec)
    {
        for (int i = 0; i < _rudders.Count; i++)
        {
            Rigidbody body = _bodies[i];
            Transform rudder = _rudders[i];
            if (body == null || rudder == null)
            {
                continue;
            }
            Vector3 position = rudder.position;
            Vector3 velocity = body.velocity + Vector3.Cross(body.angularVelocity, position - body.worldCenterOfMass);
            float sideSpeed = Vector3.Dot(velocity, rudder.right);
            Vector3 sideForce = -rudder.right * (_sideForceCoefficients[i] * sideSpeed * Mathf.Abs(sideSpeed));
            body.AddForceAtPosition(sideForce, position);
        }
    }
}
