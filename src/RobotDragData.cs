using UnityEngine;

internal sealed class RobotDragData : MonoBehaviour
{
}
