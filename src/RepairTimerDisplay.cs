using UnityEngine;

internal sealed class RepairTimerDisplay : MonoBehaviour
{
}
