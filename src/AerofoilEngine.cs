using System.Collections.Generic;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal abstract class AerofoilEngine : IEngine, IPhysicallyTickable
{
    private readonly List<Rigidbody> _bodies = new List<Rigidbody>();
    private readonly List<Transform> _surfaces = new List<Transform>();
    private readonly List<float> _coefficients = new List<float>();

    public void AddSurface(Rigidbody body, Transform surface, float coefficient)
    {
        _bodies.Add(body);
        _surfaces.Add(surface);
        _coefficients.Add(coefficient);
    }

    public void RemoveSurface(Transform surface)
    {
        int index = _surfaces.IndexOf(surface);
        if (index < 0)
        {
            return;
        }
        _bodies.RemoveAt(index);
        _surfaces.RemoveAt(index);
        _coefficients.RemoveAt(index);
    }

    public void PhysicsTick(float deltaSec)
    {
        for (int i = 0; i < _surfaces.Count; i++)
        {
            Rigidbody body = _bodies[i];
            Transform surface = _surfaces[i];
            if (body == null || surface == null)
            {
                continue;
            }
            Vector3 position = surface.position;
            Vector3 velocity = body.velocity + Vector3.Cross(body.angularVelocity, position - body.worldCenterOfMass);
            body.AddForceAtPosition(SurfaceForce(surface, velocity, _coefficients[i]), position);
        }
    }

    protected abstract Vector3 SurfaceForce(Transform surface, Vector3 velocity, float coefficient);
}
