/*
 * Looks up stats and descriptors for each cube type, and maps a GameObject back to its CubeTypeID.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ICubeList
{
    List<CubeTypeID> cubeKeys { get; }

    CubeTypeData CubeTypeDataOf(CubeTypeID cubeId);
    CubeTypeID GetCubeType(GameObject cube);
    bool IsCubeValid(CubeTypeID cubeId);
    ItemDescriptor GetItemDescriptorFromCube(int cubeId);
    /// <summary>
    /// These lookups take raw uint ids, while others take CubeTypeID or int.
    /// </summary>
    int GetCubeShields(uint cubeId);
    int GetCubeHealth(uint cubeId);
    uint GetCubeCPURating(CubeTypeID cubeId);
    ItemDescriptor GetCubeItemDescriptor(CubeTypeID cubeId);
    bool IsIndestructible(uint cubeId);
}
