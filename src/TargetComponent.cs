using UnityEngine;

internal sealed class TargetComponent : MonoBehaviour
{
}
