/*
 * Adds a way to build a dummy cube, enabled or not, to the cube factory.
 */
using UnityEngine;

public interface IEditorCubeFactory : ICubeFactory
{
    GameObject BuildDummyCube(CubeTypeID cubeId, bool enabled);
}
