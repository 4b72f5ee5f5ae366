/*
 * Builds a cube GameObject from a cube type, position, rotation and target type.
 */
using UnityEngine;

public interface ICubeFactory
{
    GameObject BuildCube(CubeTypeID cubeId, Vector3 position, Quaternion rotation, TargetType targetType);
}
