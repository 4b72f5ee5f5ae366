using UnityEngine;

public sealed class CubeTypeData
{
    public GameObject prefab;
    public string nameStrKey;
    public string spriteName;
    internal PersistentCubeData cubeData;
}
