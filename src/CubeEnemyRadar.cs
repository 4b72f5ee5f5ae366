using UnityEngine;

internal sealed class CubeEnemyRadar : MonoBehaviour
{
}
