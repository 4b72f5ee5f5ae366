using UnityEngine;

public sealed class CubeTypeData
{
    public GameObject prefab;
    public string nameStrKey;
    internal PersistentCubeData cubeData;
}
