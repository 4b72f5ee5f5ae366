using UnityEngine;

internal class CubeMechLegGraphics : MonoBehaviour
{
    public float stepDuration = 0.3f;

    public float dfv;
    public bool isStepping;
    public bool hasLanded = true;
    public bool isMovingUpwards;
    public bool resetRequested;
    public int dfr;
    public Vector3 dft;

    private float _lastStepTime;

    public float dfy()
    {
        return dfv;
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
        if (dfv < _lastStepTime)
        {
            isStepping = true;
            hasLanded = false;
        }
        dfv += Time.deltaTime;
        if (isStepping && !hasLanded && dfv >= stepDuration)
        {
            hasLanded = true;
            isStepping = false;
            isMovingUpwards = false;
            dfr++;
            OnStepLanded();
        }
        _lastStepTime = dfv;
    }
}
