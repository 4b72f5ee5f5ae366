using UnityEngine;

internal sealed class RudderEngine : AerofoilEngine
{
    protected override Vector3 SurfaceForce(Transform rudder, Vector3 velocity, float sideForceCoefficient)
    {
        float sideSpeed = Vector3.Dot(velocity, rudder.right);
        return -rudder.right * (sideForceCoefficient * sideSpeed * Mathf.Abs(sideSpeed));
    }
}
