using UnityEngine;

internal class CubeMechLegGraphics : MonoBehaviour
{
}
