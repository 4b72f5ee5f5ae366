using UnityEngine;

internal sealed class CubeRootProvider
{
    private static CubeRootProvider _instance;

    private Transform _root;

    public static CubeRootProvider afan()
    {
        if (_instance == null)
        {
            _instance = new CubeRootProvider();
        }
        return _instance;
    }

    public Transform afao()
    {
        if (_root == null)
        {
            _root = new GameObject("CubeRoot").transform;
        }
        return _root;
    }
}
