using UnityEngine;

internal struct HitResult
{
    public int hitTargetMachineId;
    public TargetType targetType;
    public Vector3 hitPoint;
    public Vector3 normal;
    public bool hitAlly;
    public bool hitSelf;
    public bool hitOwnBase;
    public CubeRaycaster.CellHit cellHit;
}
