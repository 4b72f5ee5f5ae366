using UnityEngine;

internal static class ObstacleProbe
{
    public static int Overlap(ref Vector3 point, float radius, int layerMask, out Collider[] overlaps)
    {
        overlaps = Physics.OverlapSphere(point, radius, layerMask);
        return overlaps.Length;
    }
}
