/*
 * Converts between world space and an integer cell grid whose cell size is looked up per target
 * type in TargetRadiusTable. World positions are scaled by the inverse radius and floored to get
 * cell indices, and cell indices are scaled by the radius to get back to world space. Some methods
 * return a cell's corner, others its center, and the node methods also apply a root transform's
 * rotation and position. Several methods only forward to another method with the same arguments.
 */
using UnityEngine;

internal static class AimMath
{
    public static void GetGridBounds(Bounds bounds, TargetType targetType, out Int3 min, out Int3 max)
    {
        // Each face of the bounds is moved inward by 90% of the half radius before flooring, so a
        // face lying exactly on a cell boundary does not pull in the neighbouring cell. With
        // Radius 1 and HalfRadius 0.5 the inset is 0.45: a min x of 2.0 becomes 2.45 and floors to
        // 2, and a max x of 4.0 becomes 3.55 and floors to 3, giving the inclusive cell range
        // 2..3.
        float inset = TargetRadiusTable.RadiusByTarget[targetType].HalfRadius * 0.9f;
        min = ToByte3(bounds.min + Vector3.one * inset, targetType);
        max = ToByte3(bounds.max - Vector3.one * inset, targetType);
    }

    /// <summary>
    /// Returns Int3 despite its name. Flooring rounds negative values down, so with InverseRadius 1
    /// an x of -0.2 gives cell -1, not 0.
    /// </summary>
    public static Int3 ToByte3(Vector3 position, TargetType targetType)
    {
        Vector3 scaled = position * TargetRadiusTable.RadiusByTarget[targetType].InverseRadius;
        return new Int3(Mathf.FloorToInt(scaled.x), Mathf.FloorToInt(scaled.y), Mathf.FloorToInt(scaled.z));
    }

    public static Vector3 GridToWorldCenter(Byte3 gridPosition, TargetType targetType)
    {
        float cellSize = TargetRadiusTable.RadiusByTarget[targetType].Radius;
        float halfCellSize = TargetRadiusTable.RadiusByTarget[targetType].HalfRadius;
        // Moves from the cell's lower corner by half a cell on each axis. With Radius 0.2 and
        // HalfRadius 0.1, cell 3 maps to 0.7.
        return new Vector3(gridPosition.x * cellSize + halfCellSize, gridPosition.y * cellSize + halfCellSize, gridPosition.z * cellSize + halfCellSize);
    }

    public static Vector3 GridToWorldCenter(Int3 gridPosition, TargetType targetType)
    {
        float cellSize = TargetRadiusTable.RadiusByTarget[targetType].Radius;
        float halfCellSize = TargetRadiusTable.RadiusByTarget[targetType].HalfRadius;
        return new Vector3(gridPosition.x * cellSize + halfCellSize, gridPosition.y * cellSize + halfCellSize, gridPosition.z * cellSize + halfCellSize);
    }

    public static Vector3 GetBoundsCenter(Byte3[] gridBounds, TargetType targetType)
    {
        // Needs at least two entries: entry 0 is the lowest cell and entry 1 is the highest. The
        // result is the midpoint between the lowest cell's center and the center of the cell just
        // past the highest.
        Vector3 min = GridToWorldCenter(gridBounds[0], targetType);
        Vector3 max = GridToWorldCenter(gridBounds[1] + new Byte3(1, 1, 1), targetType);
        return (max + min) * 0.5f;
    }

    public static float GridToWorld(float gridDistance, TargetType targetType)
    {
        return gridDistance * TargetRadiusTable.RadiusByTarget[targetType].Radius;
    }

    public static Vector3 WorldToGrid(Vector3 worldPosition, TargetType targetType)
    {
        // Returns fractional grid coordinates without flooring, unlike ToByte3.
        return worldPosition * TargetRadiusTable.RadiusByTarget[targetType].InverseRadius;
    }

    public static float WorldToGrid(float worldDistance, TargetType targetType)
    {
        return worldDistance * TargetRadiusTable.RadiusByTarget[targetType].InverseRadius;
    }

    public static Vector3 GridToWorld(Int3 gridPosition, TargetType targetType)
    {
        float cellSize = TargetRadiusTable.RadiusByTarget[targetType].Radius;
        return new Vector3(gridPosition.x * cellSize, gridPosition.y * cellSize, gridPosition.z * cellSize);
    }

    public static Vector3 GridToWorld(Byte3 gridPosition, TargetType targetType)
    {
        float cellSize = TargetRadiusTable.RadiusByTarget[targetType].Radius;
        return new Vector3(gridPosition.x * cellSize, gridPosition.y * cellSize, gridPosition.z * cellSize);
    }

    public static Vector3 GridToWorld(Vector3 gridPosition, TargetType targetType)
    {
        // Scales by the radius only, with no half-cell shift, so fractional offsets keep their
        // place inside a cell.
        return gridPosition * TargetRadiusTable.RadiusByTarget[targetType].Radius;
    }

    public static Vector3 GetNodeWorldPosition(Byte3 gridPosition, Rigidbody body, TargetType targetType)
    {
        return GetNodeWorldPosition(body.transform, gridPosition, targetType);
    }

    public static Vector3 GetNodeWorldPosition(Transform root, Byte3 gridPosition, TargetType targetType)
    {
        // Builds the local cell center from the corner plus 0.5 × Radius, then rotates it by the
        // root's rotation and adds the root's position. The root's scale is not applied.
        return root.rotation * (GridToWorld(gridPosition, targetType) + GridToWorld(Vector3.one * 0.5f, targetType)) + root.position;
    }

    public static Vector3 GetCellCenter(Byte3 gridPosition, TargetType targetType)
    {
        // Same result as GridToWorldCenter; no root transform is applied.
        return GridToWorldCenter(gridPosition, targetType);
    }

    public static Vector3 GetCubeOffset(Byte3 gridPosition, TargetType targetType)
    {
        return GridToWorldCenter(gridPosition, targetType);
    }

    public static Vector3 GridOffsetToWorld(Vector3 gridPosition, TargetType targetType)
    {
        return GridToWorld(gridPosition, targetType);
    }

    public static Vector3 Convert(Vector3 gridPosition, TargetType targetType)
    {
        return GridToWorld(gridPosition, targetType);
    }
}
