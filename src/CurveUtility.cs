using UnityEngine;

internal static class CurveUtility
{
    public static float Normalize(float value, float max, InterpollationCurve curve)
    {
        float t = max > 0f ? Mathf.Clamp01(value / max) : 1f;
        switch (curve)
        {
            case InterpollationCurve.InverseLinear:
                return 1f - t;
            case InterpollationCurve.InverseSine:
                return Mathf.Cos(t * Mathf.PI * 0.5f);
            case InterpollationCurve.InverseSquare:
                return 1f - t * t;
            case InterpollationCurve.SharpInverseSquare:
                return 1f - t * t * t * t;
            case InterpollationCurve.Square:
                return t * t;
            case InterpollationCurve.FastIncrease:
                return Mathf.Sqrt(t);
            default:
                return t;
        }
    }
}
