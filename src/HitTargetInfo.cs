using UnityEngine;

internal struct HitTargetInfo
{
    public readonly TargetType targetType;
    public readonly Vector3 hitPoint;
    public readonly Vector3 hitNormal;
    public readonly Rigidbody rigidbody;
    public readonly BadgeEventSource machine;

    public HitTargetInfo(TargetType targetType, Vector3 hitPoint, Vector3 hitNormal, Rigidbody rigidbody, BadgeEventSource machine)
    {
        this.targetType = targetType;
        this.hitPoint = hitPoint;
        this.hitNormal = hitNormal;
        this.rigidbody = rigidbody;
        this.machine = machine;
    }
}
