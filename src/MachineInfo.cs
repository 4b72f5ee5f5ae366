using UnityEngine;

internal sealed class MachineInfo
{
    public Vector3 MachineSize;
    public Vector3 MachineCenter;
    public Transform centerTransform;
    public Transform cameraPivotTransform;
}
