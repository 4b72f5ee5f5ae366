using UnityEngine;

public sealed class SuspensionLookAt : MonoBehaviour
{
    private Transform _target;
    private Transform _upReference;
    private bool _invert;

    public void InitialiseLook(Transform target, Transform upReference, bool invert)
    {
        _target = target;
        _upReference = upReference;
        _invert = invert;
    }

    private void LateUpdate()
    {
        if (_target == null)
        {
            return;
        }
        Vector3 direction = _target.position - transform.position;
        if (_invert)
        {
            direction = -direction;
        }
        if (direction.sqrMagnitude <= 0f)
        {
            return;
        }
        Vector3 up = _upReference != null ? _upReference.up : transform.up;
        transform.rotation = Quaternion.LookRotation(direction, up);
    }
}
