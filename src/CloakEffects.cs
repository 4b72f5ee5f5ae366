using UnityEngine;

internal sealed class CloakEffects : LocalMachineImpulse
{
    private const float UpSpeed = 6f;

    public void ApplyUpForce()
    {
        Request();
    }

    protected override void Apply(Rigidbody body)
    {
        body.AddForce(Vector3.up * UpSpeed, ForceMode.VelocityChange);
    }
}
