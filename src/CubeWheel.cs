using UnityEngine;

public sealed class CubeWheel : MonoBehaviour
{
    private const float SECONDS_PER_MINUTE = 60f;

    public float maxRPM;
    public float maxSteeringAngle;
    public float driveAcceleration = 10f;
    public bool steers;
    public bool isRemotePlayer;

    private IMachineControl _machineControl;
    private Rigidbody _rigidbody;
    private WheelCollider _wheelCollider;

    public float steerAngle { get; private set; }

    private void Start()
    {
        _machineControl = gameObject.GetComponentInParent<IMachineControl>();
        _rigidbody = gameObject.GetComponentInParent<Rigidbody>();
        _wheelCollider = GetComponentInChildren<WheelCollider>();
    }

    private void FixedUpdate()
    {
        if (isRemotePlayer || _machineControl == null || _rigidbody == null)
        {
            return;
        }
        steerAngle = steers ? _machineControl.horizontalAxis * maxSteeringAngle : 0f;
        float radius = _wheelCollider != null ? _wheelCollider.radius : 0.5f;
        float maxSpeed = maxRPM * 2f * Mathf.PI * radius / SECONDS_PER_MINUTE;
        Vector3 forward = Quaternion.AngleAxis(steerAngle, _rigidbody.transform.up) * _rigidbody.transform.forward;
        Vector3 pointVelocity = _rigidbody.velocity + Vector3.Cross(_rigidbody.angularVelocity, transform.position - _rigidbody.worldCenterOfMass);
        float speed = Vector3.Dot(pointVelocity, forward);
        float input = _machineControl.forwardAxis;
        if (Mathf.Abs(input) > 0f && (maxSpeed <= 0f || speed * Mathf.Sign(input) < maxSpeed))
        {
            _rigidbody.AddForceAtPosition(forward * input * driveAcceleration * _rigidbody.mass, transform.position);
        }
    }
}
