using UnityEngine;

internal static class ConnectionValidator
{
    private const float TOLERANCE = 0.1f;

    public static bool CanCubesConnect(PersistentCubeData cubeData, Quaternion cubeRotation, Vector3 direction, Vector3 localOffset)
    {
        for (int i = 0; i < cubeData.connectionPoints.Count; i++)
        {
            ConnectionPoint point = cubeData.connectionPoints[i];
            if ((point.offset - localOffset).sqrMagnitude > TOLERANCE * TOLERANCE)
            {
                continue;
            }
            if ((cubeRotation * point.direction - direction).sqrMagnitude <= TOLERANCE * TOLERANCE)
            {
                return true;
            }
        }
        return false;
    }
}
