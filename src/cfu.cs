using UnityEngine;

internal sealed class cfu
{
    private static cfu _instance;

    private Transform _root;

    public static cfu afan()
    {
        if (_instance == null)
        {
            _instance = new cfu();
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
