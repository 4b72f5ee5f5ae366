using UnityEngine;

internal class CubeMechLegGraphics : MonoBehaviour
{
    public float stepDuration = 0.3f;

    public float stepTime;
    public bool isStepping;
    public bool hasLanded = true;
    public bool isMovingUpwards;
    public bool resetRequested;
    public int dfr;
    public Vector3 hiddenGroundPoint;

    private float _lastStepTime;

    public float GetStepTime()
    {
        return stepTime;
    }

    protected virtual void OnStepLanded()
    {
    }

    protected virtual void OnReset()
    {
    }

    private void Update()
    {
        if (resetRequested)
        {
            resetRequested = false;
            isStepping = false;
            hasLanded = true;
            isMovingUpwards = false;
            OnReset();
        }
        if (stepTime < _lastStepTime)
        {
            isStepping = true;
            hasLanded = false;
        }
        stepTime += Time.deltaTime;
        if (isStepping && !hasLanded && stepTime >= stepDuration)
        {
            hasLanded = true;
            isStepping = false;
            isMovingUpwards = false;
            dfr++;
            OnStepLanded();
        }
        _lastStepTime = stepTime;
    }
}
