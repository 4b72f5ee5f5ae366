using System.Collections.Generic;
using UnityEngine;

internal sealed class CubeMaterialStore
{
    private readonly Dictionary<int, Material> _cubeMaterials = new Dictionary<int, Material>();
    private Material _playerMaterial;
    private Material _enemyMaterial;

    public Material GetPlayerMaterial()
    {
        return _playerMaterial;
    }

    public Material GetEnemyMaterial()
    {
        return _enemyMaterial;
    }

    public void SetCubeMaterial(int cubeId, Material material)
    {
        _cubeMaterials[cubeId] = material;
    }
}
