using UnityEngine;

public sealed class InactiveTerrainDetector : MonoBehaviour
{
    private const float RESTING_SPEED = 0.05f;
    private const float RESTING_TIME = 2f;

    private Rigidbody _rigidbody;
    private float _restingTimer;

    public bool isInactive { get; private set; }

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (_rigidbody == null || _rigidbody.isKinematic)
        {
            _restingTimer = 0f;
            isInactive = false;
            return;
        }
        if (_rigidbody.velocity.sqrMagnitude < RESTING_SPEED * RESTING_SPEED && _rigidbody.angularVelocity.sqrMagnitude < RESTING_SPEED * RESTING_SPEED)
        {
            _restingTimer += Time.fixedDeltaTime;
        }
        else
        {
            _restingTimer = 0f;
        }
        isInactive = _restingTimer >= RESTING_TIME;
    }
}
