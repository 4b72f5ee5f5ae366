using UnityEngine;

namespace Mothership
{
    internal sealed class GhostCube
    {
        internal GridPosition finalGridPos;
        internal GridPosition adjacentGridPos;
        internal CubeFace cubeUp;
        internal CubeTypeID currentCube;
        internal int rotation;
        internal GameObject cubeCaster;
        internal bool isVisible;

        internal Quaternion GetFinalCubeRotation()
        {
            return FaceRotation(cubeUp) * Quaternion.Euler(0f, 90f * rotation, 0f);
        }

        private static Quaternion FaceRotation(CubeFace face)
        {
            switch (face)
            {
                case CubeFace.Down:
                    return Quaternion.Euler(180f, 0f, 0f);
                case CubeFace.Front:
                    return Quaternion.Euler(90f, 0f, 0f);
                case CubeFace.Back:
                    return Quaternion.Euler(-90f, 0f, 0f);
                case CubeFace.Right:
                    return Quaternion.Euler(0f, 0f, -90f);
                case CubeFace.Left:
                    return Quaternion.Euler(0f, 0f, 90f);
                default:
                    return Quaternion.identity;
            }
        }
    }
}
