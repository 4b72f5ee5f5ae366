using UnityEngine;

internal sealed class CubeSpeedometer : MonoBehaviour
{
    private SpeedometerSampler _sampler;

    public float currentSpeed { get; private set; }
    public bool isVisible { get; private set; }

    public void SetSpeedometerManager(SpeedometerSampler sampler)
    {
        if (_sampler != null)
        {
            _sampler.Unsubscribe(OnSpeedChanged, OnVisibilityChanged);
        }
        _sampler = sampler;
        _sampler.Subscribe(OnSpeedChanged, OnVisibilityChanged);
    }

    private void OnSpeedChanged(float speed)
    {
        currentSpeed = speed;
    }

    private void OnVisibilityChanged(bool visible)
    {
        isVisible = visible;
    }

    private void OnDestroy()
    {
        if (_sampler != null)
        {
            _sampler.Unsubscribe(OnSpeedChanged, OnVisibilityChanged);
        }
    }
}
