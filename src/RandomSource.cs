using UnityEngine;

internal sealed class RandomSource
{
    private static System.Random _generator = new System.Random();

    public void SetSeed(uint seed)
    {
        _generator = new System.Random(unchecked((int)seed));
    }

    public static float NextUnitFloat()
    {
        return (float)_generator.NextDouble();
    }

    public static float NextAngleDegrees()
    {
        return (float)(_generator.NextDouble() * 360.0);
    }

    public static Vector3 dst(Vector3 segmentStart, Vector3 segmentEnd, Vector3 point)
    {
        Vector3 segment = segmentEnd - segmentStart;
        float lengthSqr = segment.sqrMagnitude;
        if (lengthSqr <= 0f)
        {
            return segmentStart;
        }
        float t = Mathf.Clamp01(Vector3.Dot(point - segmentStart, segment) / lengthSqr);
        return segmentStart + segment * t;
    }
}
