using UnityEngine;

internal sealed class WingEngine : AerofoilEngine
{
    protected override Vector3 SurfaceForce(Transform wing, Vector3 velocity, float liftCoefficient)
    {
        float airSpeed = Vector3.Dot(velocity, wing.forward);
        float verticalSpeed = Vector3.Dot(velocity, wing.up);
        Vector3 lift = wing.up * (liftCoefficient * airSpeed * Mathf.Abs(airSpeed));
        Vector3 drag = -wing.up * (liftCoefficient * verticalSpeed * Mathf.Abs(verticalSpeed));
        return lift + drag;
    }
}
