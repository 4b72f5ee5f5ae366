using UnityEngine;

internal sealed class CubeGridLocation : MonoBehaviour
{
    public Byte3 gridLocation;
}
