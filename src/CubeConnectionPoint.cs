using UnityEngine;

internal sealed class CubeConnectionPoint : MonoBehaviour
{
    public Vector3 offset;
    public Vector3 direction;
}
