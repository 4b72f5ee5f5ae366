using System;
using UnityEngine;

[Serializable]
public sealed partial class LegMovementSettings
{
    public float moveForce;
    public float lateralForce;
    public float longitudinalForce;
    public float haltingForce;
    public float brakingForce;
    public float gain;
    public float gearbox;
    public float grindStrength;
    public float maxSpeed;
    public float maxStutter;
    public float maxStutterSpeed;
    public float maxJumpDistance;
    public float jumpHeight;
    public float groundingHeight;
    public float flyingHeight;
    public float swagger;

    public float GetMaxLegVelocityNormal()
    {
        return Mathf.Max(maxSpeed, Mathf.Epsilon);
    }
}
