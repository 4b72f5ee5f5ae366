using UnityEngine;

internal class CubeMechLegGraphics : MonoBehaviour
{
    public float stepDuration = 0.3f;

    public float dfv;
    public bool dfk;
    public bool dfl = true;
    public bool dfo;
    public bool dfn;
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
        if (dfn)
        {
            dfn = false;
            dfk = false;
            dfl = true;
            dfo = false;
            OnReset();
        }
        if (dfv < _lastStepTime)
        {
            dfk = true;
            dfl = false;
        }
        dfv += Time.deltaTime;
        if (dfk && !dfl && dfv >= stepDuration)
        {
            dfl = true;
            dfk = false;
            dfo = false;
            dfr++;
            OnStepLanded();
        }
        _lastStepTime = dfv;
    }
}
