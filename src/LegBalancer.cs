using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class LegBalancer
{
    private const float UPRIGHT_STRENGTH = 20f;
    private const float UPRIGHT_DAMPING = 4f;

    private readonly Rigidbody _rigidbody;
    private readonly List<CubeLeg> _legs = new List<CubeLeg>();

    public LegBalancer(GameObject rigidbodyObject)
    {
        _rigidbody = rigidbodyObject.GetComponent<Rigidbody>();
    }

    public void SubscribeCubeLeg(CubeLeg leg)
    {
        if (_legs.Contains(leg) == false)
        {
            _legs.Add(leg);
        }
    }

    public void UnSubscribeCubeLeg(CubeLeg leg)
    {
        _legs.Remove(leg);
    }

    public void transformMove(float deltaTime)
    {
        if (_rigidbody == null || _legs.Count == 0 || deltaTime <= 0f)
        {
            return;
        }
        int planted = 0;
        for (int i = 0; i < _legs.Count; i++)
        {
            if (_legs[i].legData.isPlanted)
            {
                planted++;
            }
        }
        if (planted == 0)
        {
            return;
        }
        float support = (float)planted / _legs.Count;
        Vector3 tiltAxis = Vector3.Cross(_rigidbody.transform.up, Vector3.up);
        Vector3 angularVelocity = _rigidbody.angularVelocity;
        Vector3 tiltVelocity = angularVelocity - Vector3.up * Vector3.Dot(angularVelocity, Vector3.up);
        Vector3 torque = (tiltAxis * UPRIGHT_STRENGTH - tiltVelocity * UPRIGHT_DAMPING) * _rigidbody.mass * support;
        _rigidbody.AddTorque(torque);
    }
}
