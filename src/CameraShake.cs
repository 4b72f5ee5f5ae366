using UnityEngine;

public sealed class CameraShake : MonoBehaviour
{
    private float _timeLeft;
    private float _magnitude;
    private Vector3 _restPosition;
    private bool _shaking;

    public void StartShake(float duration, float magnitude)
    {
        if (!_shaking)
        {
            _restPosition = base.transform.localPosition;
        }
        _timeLeft = duration;
        _magnitude = magnitude;
        _shaking = duration > 0f;
    }

    private void Update()
    {
        if (!_shaking)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            _shaking = false;
            base.transform.localPosition = _restPosition;
            return;
        }
        Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        base.transform.localPosition = _restPosition + offset * _magnitude;
    }
}
