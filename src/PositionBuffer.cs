/*
 * Holds an array of positions and an active flag that starts true.
 */
using UnityEngine;

sealed class PositionBuffer
{
    public Vector3[] Positions;
    public bool IsActive = true;
}
