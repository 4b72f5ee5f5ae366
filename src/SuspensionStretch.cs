using UnityEngine;

public sealed class SuspensionStretch : MonoBehaviour
{
    private Transform _target;
    private float _restLength;
    private Vector3 _restScale;

    public void InitialiseStretch(Transform target)
    {
        _target = target;
        _restScale = transform.localScale;
        _restLength = target != null ? Vector3.Distance(transform.position, target.position) : 0f;
    }

    private void LateUpdate()
    {
        if (_target == null || _restLength <= 0f)
        {
            return;
        }
        float stretch = Vector3.Distance(transform.position, _target.position) / _restLength;
        transform.localScale = new Vector3(_restScale.x, _restScale.y, _restScale.z * stretch);
    }
}
