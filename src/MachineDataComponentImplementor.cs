using UnityEngine;

internal sealed class MachineDataComponentImplementor : MonoBehaviour, IMachineDataComponent
{
}
