using System.Collections.Generic;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal sealed class WingEngine : IEngine, IPhysicallyTickable
{
    private readonly List<Rigidbody> _bodies = new List<Rigidbody>();
    private readonly List<Transform> _wings = new List<Transform>();
    private readonly List<float> _liftCoefficients = new List<float>();

    public void AddWing(Rigidbody body, Transform wing, float liftCoefficient)
    {
        _bodies.Add(body);
        _wings.Add(wing);
        _liftCoefficients.Add(liftCoefficient);
    }

    public void RemoveWing(Transform wing)
    {
        int index = _wings.IndexOf(wing);
        if (index < 0)
        {
            return;
        }
        _bodies.RemoveAt(index);
        _wings.RemoveAt(index);
        _liftCoefficients.RemoveAt(index);
    }

    public void PhysicsTick(float deltaSec)
    {
        for (int i = 0; i < _wings.Count; i++)
        {
            Rigidbody body = _bodies[i];
            Transform wing = _wings[i];
            if (body == null || wing == null)
            {
                continue;
            }
            Vector3 position = wing.position;
            Vector3 velocity = body.velocity + Vector3.Cross(body.angularVelocity, position - body.worldCenterOfMass);
            float airSpeed = Vector3.Dot(velocity, wing.forward);
            float verticalSpeed = Vector3.Dot(velocity, wing.up);
            Vector3 lift = wing.up * (_liftCoefficients[i] * airSpeed * Mathf.Abs(airSpeed));
            Vector3 drag = -wing.up * (_liftCoefficients[i] * verticalSpeed * Mathf.Abs(verticalSpeed));
            body.AddForceAtPosition(lift + drag, position);
        }
    }
}
