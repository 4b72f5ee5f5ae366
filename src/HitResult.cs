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

    public void agaz(ref HitScanner.ScanRay ray)
    {
        hitTargetMachineId = -1;
        targetType = TargetType.Environment;
        hitPoint = ray.Origin + ray.Direction * ray.Range;
        normal = -ray.Direction;
        hitAlly = false;
        hitSelf = false;
        hitOwnBase = false;
        cellHit = default(CubeRaycaster.CellHit);
    }
}
